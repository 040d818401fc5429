/*
 * Handles user input and model updates for a content center form that edits one selected part
 * occurrence in Inventor. Text box key presses give custom Tab, Enter and Escape behaviour across
 * the form and its embedded user controls. Parameter and glass changes flow through
 * UpdateCurrentOccurrence, which pushes the values into the occurrence, updates the document and
 * re-selects the occurrence. The coating section builds a coating from either the simple
 * reflection and absorption fields or a chosen stored coating, and applies it to every face in
 * allFaces. Settings persist the window location and the Extended state, whose setter also resizes
 * the form.
 */
using Inventor;
using ralneDex.Dialogs;
using ralneDex.FX64_Controls;
using ralneDex.Templates;
using OpticData;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using File = System.IO.File;
using Path = System.IO.Path;
using Color = System.Drawing.Color;
using TextBox = System.Windows.Forms.TextBox;

namespace ralneDex.Controls
{
    public partial class frmContentCenter : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Prüft, ob der eingegebene Name zulässig ist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // The name stays valid unless the character check fails or an exception is thrown.
            bool result = true;
            try
            {
                // The combined path is not used; any exception Path.Combine raises for the entered
                // text is caught below and marks the name invalid.
                Path.Combine(@"C:\Temp\", txtName.Text);
                if (txtName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    // IndexOfAny returns -1 when no invalid file name character is present, so any
                    // index of 0 or more means at least one forbidden character.
                    result = false;
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                result = false;
            }
            // The invalid label is shown exactly when the check fails, and hidden again as soon as
            // the text becomes valid.
            lblInvalid.Visible = !result;
        }

        private void RegisterKeyEvents()
        {
            // The list is rebuilt on every call, and ctl_KeyPress relies on it as the pool of Tab
            // targets.
            allTextboxes = new List<TextBox>();

            // Only direct children of the form are scanned, plus one level inside each
            // UserControl; text boxes nested deeper are neither registered nor added.
            foreach (Control ctl in this.Controls)
            {
                try
                {
                    if (ctl is TextBox)
                    {
                        ctl.KeyPress += ctl_KeyPress;
                        allTextboxes.Add(ctl as TextBox);
                    }
                    else if (ctl is UserControl)
                    {
                        foreach (Control ctlUser in ctl.Controls)
                        {
                            try
                            {
                                if (ctlUser is TextBox)
                                {
                                    ctlUser.KeyPress += ctl_KeyPress;
                                    allTextboxes.Add(ctlUser as TextBox);
                                }
                            }
                            catch (Exception ex)
                            {
                                FX64_Utility.LogException(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Der KeyPress Eventhandler mit speziellen Tastenfunktionen. Die Controls des Dialoges müssen diesem Eventhandler zugewiesen werden (mittels RegisterKeyEvents)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Tab moves focus among the registered text boxes in on-screen order, and Shift+Tab
            // moves backwards.
            if (e.KeyChar == (char)Keys.Tab)
            {
                // ModifierKeys equals Keys.Shift only when Shift is the sole modifier held, so
                // Ctrl+Shift+Tab counts as forward.
                Keys sec = ModifierKeys;

                try
                {
                    TextBox nm = sender as TextBox;
                    TextBox target = null;
                    if (nm != null)
                    {
                        // The sort uses form-relative coordinates: a box at Y=10 inside a user
                        // control at Y=200 sorts as Y=210. Rows sort by Y first, and boxes within
                        // a row sort by X.
                        orderedByLocation = allTextboxes.OrderBy(tb =>
                        {
                            if (!(tb.Parent is UserControl))
                            {
                                return tb.Location.Y;
                            }
                            return tb.Location.Y + tb.Parent.Location.Y;
                        }).ThenBy(tb =>
                        {
                            if (!(tb.Parent is UserControl))
                            {
                                return tb.Location.X;
                            }
                            return tb.Location.X + tb.Parent.Location.X;
                        }).Where(tb =>
                        {
                            // Boxes are kept only if their user control parent (if any) is
                            // visible, their form-relative Y is inside the form height, and they
                            // are not read-only.
                            if ((!(tb.Parent is UserControl) || tb.Parent.Visible) && ((!(tb.Parent is UserControl)) ? tb.Location.Y : (tb.Location.Y + tb.Parent.Location.Y)) < base.Size.Height)
                            {
                                return !tb.ReadOnly;
                            }
                            return false;
                        });

                        tempList = orderedByLocation.ToList();

                        // IndexOf gives -1 when the sender was filtered out; that case is replaced
                        // by the first list entry below.
                        int index = tempList.IndexOf(nm);
                        // Forward from the last box wraps to index 0; backward steps one back.
                        if (index == tempList.Count - 1)
                        {
                            if (sec != Keys.Shift)
                            {
                                index = 0;
                            }
                            else
                            {
                                index = index - 1;
                            }
                        }
                        else if (index == 0)
                        {
                            // Backward from the first box wraps to the last one.
                            if (sec == Keys.Shift)
                            {
                                index = tempList.Count - 1;
                            }
                            else
                            {
                                index++;
                            }
                        }
                        else
                        {
                            if (sec == Keys.Shift)
                            {
                                index--;
                            }
                            else
                            {
                                index++;
                            }
                        }

                        // A sender missing from the filtered list, such as a read-only box, sends
                        // focus to the first eligible box.
                        if (!tempList.Contains(nm))
                        {
                            target = tempList[0];
                        }
                        else
                        {
                            target = tempList[index];
                        }

                        if (target != null)
                        {
                            target.Focus();
                        }
                    }
                }
                catch
                {
                }
            }
            else if (e.KeyChar == (char)Keys.Return)
            {
                // Enter inserts a new occurrence only when none is being edited, and then returns
                // focus to the box that received the key.
                if (this._occurrence == null)
                {
                    this.cmdInsertNew_Click(null, null);
                }

                (sender as TextBox).Focus();
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                // Escape closes the form that hosts this one as its parent; if that fails, the
                // exception is logged.
                try
                {
                    (this.Parent as Form).Close();
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Selecting all text on entry lets a typed value replace the old one at once.
        /// </summary>
        private void TextBox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        #region Language

        public void InitializeLanguage()
        {
            // Only German gets its captions set here; for any other language the designer captions
            // stay.
            if (FX64_Utility.Language == "Deutsch")
            {
                cmdGlasSelector.Text = "Glas";
                cmdInsertNew.Text = "Einfügen";
                cmdResetMatrix.Text = "Reset";
                lblInvalid.Text = "*Ungültig";
                cmdDefaultParams.Text = "Standard";
                chkCoating.Text = "Beschichtung";
                radSimpleCoating.Text = "einfache Beschichtung";
                radAdvancedCoating.Text = "spezifische Beschichtung";
            }
        }

        #endregion Language

        private void FX64_ContentCenter_SelectedGlassChangedEvent(Glass newGlass)
        {
            // The new glass is not passed on; UpdateCurrentOccurrence reads the glass name from
            // cmbSelectedGlass.
            UpdateCurrentOccurrence();
        }

        private void FX64_ContentCenter_ParamsChangedEventHandler(System.Windows.Forms.Control sender)
        {
            // Text boxes inside a control that validates geometry update the occurrence only when
            // validateNumbers accepts them. All other senders update unconditionally.
            if (sender is TextBox && sender.Parent is FX64_IGeometricValidation)
            {
                if ((sender.Parent as FX64_IGeometricValidation).validateNumbers(sender as TextBox))
                {
                    UpdateCurrentOccurrence();
                }
            }
            else
            {
                UpdateCurrentOccurrence();
            }

            try
            {
                if (sender is TextBox)
                {
                    var tb = sender as TextBox;

                    if (sender != null)
                    {
                        try
                        {
                            // After the document update, focus is restored to the edited box and
                            // the caret goes to the end so typing can continue.
                            tb.Focus();
                            tb.Select(tb.Text.Length, 0);
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                        }
                    }
                }
                else
                {
                    // Non-text-box senders are looked up among currentControl's direct children
                    // and refocused.
                    var match = currentControl.Controls.OfType<Control>().FirstOrDefault(ctl => ctl == sender);
                    match.Focus();
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        internal void UpdateCurrentOccurrence()
        {
            // Without an occurrence nothing is written to the model.
            if (Occurrence != null)
            {
                // The flag's previous value is saved and restored after the re-selection below,
                // instead of being forced to false.
                bool ignoreSelectSet = FX64_Utility.IgnoreSelectSetEvents;
                FX64_Utility.IgnoreSelectSetEvents = true;

                // XCube occurrences have their own parameter update; every other type is handled
                // through the generic control-parameters interface. The glass combobox text is
                // passed in both cases.
                if (_occType == "XCube")
                {
                    FX64_Utility.UpdateXCubeParameters(currentControl as FX64_XCube, Occurrence, cmbSelectedGlass.Text);
                }
                else
                {
                    FX64_Utility.UpdateOccurrenceParameter(currentControl as FX64_IControlParameters, Occurrence, cmbSelectedGlass.Text);
                }

                // The document is updated before light-source ray density is applied and before
                // the occurrence is re-selected.
                FX64_Utility.InvApp.ActiveDocument.Update2(true);
                if (_occType == "LS_Template_rect")
                {
                    FX64_Utility.ApplyRayDensityToLightSources(FX64_Utility.LambdaSpectApplication.SimulationSettings.RaysPerSquareMM);
                }

                FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(_occurrence);
                FX64_Utility.IgnoreSelectSetEvents = ignoreSelectSet;

                // The following type-specific steps run after the flag is restored. The detector
                // gets its image adjusted from its first two control parameters, and aspheres are
                // regenerated from the updated occurrence.
                if (_occType == "LS_DetectorPlanar")
                {
                    FX64_DetectorPlanar.AdjustImage(_occurrence, (currentControl as FX64_DetectorPlanar).ControlParameters[0], (currentControl as FX64_DetectorPlanar).ControlParameters[1]);
                }
                if (_occType == "Asphere_simple_convex")
                {
                    FX64_AsphericConvex.RegenerateAsphere(_occurrence);
                }
                else if (_occType == "Asphere_simple_biconvex")
                {
                    FX64_AsphericBiconvex.RegenerateAsphere(_occurrence);
                }
                else if (_occType == "Asphere_complex")
                {
                    FX64_ComplexAspheric.RegenerateAsphere(_occurrence);
                }
            }
        }

        #region Settings

        /// <summary>
        /// Es werden die Settings des Controls gespeichert
        /// </summary>
        public void SaveSettings()
        {
            // Only the window location and the Extended state are persisted.
            AppSettings apps = new AppSettings();
            apps.Settings.frmContentCenter = Location;
            apps.Settings.frmContentCenterExtended = Extended;
            apps.Save();
        }

        /// <summary>
        /// Es werden die Settings des Controls geladen
        /// </summary>
        public void LoadSettings()
        {
            AppSettings apps = new AppSettings();
            // The stored location goes through ValidateLocation before it is applied. Assigning
            // Extended also resizes the form through its setter.
            Location = AppSettings.ValidateLocation(apps.Settings.frmContentCenter);
            Extended = apps.Settings.frmContentCenterExtended;
        }

        #endregion Settings

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The params-changed handler is detached from the current control, and an open glass
        /// details form is closed together with this one.
        /// </summary>
        private void frmContentCenter_FormClosing(object sender, FormClosingEventArgs e)
        {
            (currentControl as FX64_IControlParameters).ParamsChangedEventHandler -= FX64_ContentCenter_ParamsChangedEventHandler;

            if (GlassDetailsForm != null && !GlassDetailsForm.IsDisposed)
            {
                GlassDetailsForm.Close();
            }
        }

        private void cmdDefaultParams_Click(object sender, EventArgs e)
        {
            // Restoring defaults is only possible when the current control exposes control
            // parameters.
            if (this.currentControl != null && this.currentControl is FX64_IControlParameters)
            {
                (this.currentControl as FX64_IControlParameters).ResetToDefault();
            }
        }

        #region Coating

        private void Coating_CheckedChanged(object sender, EventArgs e)
        {
            // Each coating options panel is enabled only while its radio button is selected.
            pnlSimpleCoatingOptions.Enabled = radSimpleCoating.Checked;
            pnlAdvancedCoatingOptions.Enabled = radAdvancedCoating.Checked;

            // Coatings are reapplied only while coating is switched on; unchecking is handled by
            // chkCoating_CheckedChanged.
            if (chkCoating.Checked)
            {
                SetCoatingToFaces();
            }
        }

        private void txtReflection_TextChanged(object sender, EventArgs e)
        {
            // Absorption is derived only when the sending numeric box reports a valid number and
            // both reflection and transmission parse.
            if ((sender as FX64_NumericBox).ValidNumber)
            {
                double reflection, transmission;
                if (!double.TryParse(txtReflection.Text, out reflection) || !double.TryParse(txtTransmission.Text, out transmission))
                {
                    return;
                }
                // Absorption is the remaining percentage. Example: reflection 30 and transmission
                // 60 give 10. Reflection 70 and transmission 50 give -20, which is out of range.
                double absorption = 100 - (reflection + transmission);
                if (absorption >= 0 && absorption <= 100)
                {
                    txtReflection.ForeColor = FX64_Utility.ForeColor;
                    txtTransmission.ForeColor = FX64_Utility.ForeColor;
                    txtAbsorption.ForeColor = FX64_Utility.ForeColor;
                    txtAbsorption.Text = absorption.ToString();
                }
                else
                {
                    // An out-of-range sum colours all three fields red and sets absorption to "?",
                    // which blocks applying it below.
                    txtReflection.ForeColor = Color.Red;
                    txtTransmission.ForeColor = Color.Red;
                    txtAbsorption.ForeColor = Color.Red;
                    txtAbsorption.Text = "?";
                }

                // Valid values are applied to the faces at once, but only in simple coating mode
                // with coating switched on.
                if ((txtAbsorption.Text != "?") && chkCoating.Checked && radSimpleCoating.Checked)
                {
                    SetCoatingToFaces();
                }
            }
        }

        private void chkCoating_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for both checking and unchecking; SetCoatingToFaces removes coatings when
            // unchecked.
            SetCoatingToFaces();
        }

        private void cmbSelectedCoating_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A coating picked from the list is applied only while advanced coating is active.
            if ((chkCoating.Checked && radAdvancedCoating.Checked))
            {
                SetCoatingToFaces();
            }
        }

        private void SetCoatingToFaces()
        {
            // Nothing is applied while the dialog is initializing, without an occurrence or face
            // list, or while the check box is indeterminate.
            if (_initializingDialog || _occurrence == null || chkCoating.CheckState == CheckState.Indeterminate || allFaces == null)
            {
                return;
            }

            FX64_Coating coating = null;
            if (chkCoating.Checked == false)
            {
                // Switching coating off clears it from every face by passing null.
                foreach (FaceProxy face in allFaces)
                {
                    FX64_Utility.SetCoatingToFace(face, null);
                }
            }
            else
            {
                if (radAdvancedCoating.Checked)
                {
                    // Advanced mode uses the stored coating selected in the combobox.
                    coating = cmbSelectedCoating.SelectedItem as FX64_Coating;
                }
                else
                {
                    double reflection, absorption;
                    // Simple mode builds its coating from reflection and absorption; transmission
                    // is only used to derive absorption. The method returns without applying
                    // anything if either field does not parse.
                    if (!double.TryParse(txtReflection.Text, out reflection) || !double.TryParse(this.txtAbsorption.Text, out absorption))
                    {
                        return;
                    }
                    coating = new FX64_Coating(reflection, absorption);
                }

                foreach (FaceProxy face in allFaces)
                {
                    FX64_Utility.SetCoatingToFace(face, coating);
                }
            }

            // The view and the browser dialog, if open, are refreshed only after all faces are
            // processed.
            FX64_Utility.InvApp.ActiveView.Update();
            FX64_Utility.LambdaSpectApplication.BrowserDialog?.RefreshBrowser();
        }

        #endregion Coating

        private void cmdStart_Click(object sender, EventArgs e)
        {
            // The browser is opened and shown before the simulation starts.
            FX64_Utility.LambdaSpectApplication.OpenBrowser();
            FX64_Utility.LambdaSpectApplication.ShowBrowser();
            FX64_Utility.Log("cmdStart_Click - StartSimulation");
            frmBrowserDialog.StartSimulation();
        }

        private void cmdEditCoating_Click(object sender, EventArgs e)
        {
            this.EditOrNewCoating(bEdit: true);
        }

        private void cmdNew_Click(object sender, EventArgs e)
        {
            this.EditOrNewCoating(bEdit: false);
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            // The selected combobox entry is matched to the global coating list by InternalName.
            FX64_Coating coatingToDelete = FX64_Utility.Coatings.FirstOrDefault((FX64_Coating coating) => coating.InternalName.Equals((cmbSelectedCoating.SelectedItem as FX64_Coating).InternalName));
            // Only custom coatings can be deleted; predefined ones produce a message instead.
            if (coatingToDelete.IsCustomCoating)
            {
                // The coating stays in the list and is only flagged as deleted. The combobox is
                // then refilled, and all custom coatings are written back to CustomCoatings.xml
                // under the system folder.
                coatingToDelete.IsDeleted = true;
                FillCoatingCombobox();
                string path = Path.Combine(FX64_Utility.SystemFolder, "Data\\Coating\\CustomCoatings.xml");
                FX64_Serialization.writeXML(FX64_Utility.Coatings.Where((FX64_Coating coating) => coating.IsCustomCoating).ToList(), path);
            }
            else
            {
                string text = "";
                if (FX64_Utility.Language == "Deutsch")
                {
                    text = "Die vorgegebenen Beschichtungen können nicht gelöscht werden!";
                }
                else
                {
                    text = Lang.Tr("You cannot delete the pre-defined coatings!");
                }

                MessageBox.Show(text, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void EditOrNewCoating(bool bEdit)
        {
            FX64_Coating currentCoating = cmbSelectedCoating.SelectedItem as FX64_Coating;
            frmCoatingCreator.DialogMode bDialogMode;

            // Editing a custom coating edits it in place. Editing a predefined coating opens an
            // edit-copy dialog, and New starts a new coating from the current selection.
            if (bEdit)
            {
                if (currentCoating.IsCustomCoating)
                {
                    bDialogMode = frmCoatingCreator.DialogMode.Edit;
                }
                else
                {
                    bDialogMode = frmCoatingCreator.DialogMode.EditCopy;
                }
            }
            else
            {
                bDialogMode = frmCoatingCreator.DialogMode.New;
            }
            frmCoatingCreator dlgCoating = new frmCoatingCreator(currentCoating, bDialogMode);
            // Nothing changes unless the dialog is confirmed with OK.
            if (dlgCoating.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
            {
                // After refilling, the dialog's resulting coating is reselected by InternalName.
                // When the dialog returns no coating, the first entry is selected instead.
                FillCoatingCombobox();

                if (this.cmbSelectedCoating.Items.Count > 0)
                {
                    if (dlgCoating.CurrentCoating == null)
                    {
                        this.cmbSelectedCoating.SelectedItem = this.cmbSelectedCoating.Items[0];
                        return;
                    }

                    var selected = this.cmbSelectedCoating.Items.OfType<FX64_Coating>().FirstOrDefault(item => item.InternalName == dlgCoating.CurrentCoating.InternalName);

                    if (selected != null)
                    {
                        this.cmbSelectedCoating.SelectedItem = selected;
                    }
                }
            }
        }

        internal void SetTransformationControls(double TranslationX, double TranslationY, double TranslationZ, double RotationX, double RotationY, double RotationZ)
        {
            // bSettingValues is true while the six fields are filled and is reset at the end, also
            // after a logged failure.
            bSettingValues = true;
            txtTranslationX.Value = TranslationX;
            txtTranslationY.Value = TranslationY;
            txtTranslationZ.Value = TranslationZ;
            txtTransformationX.Value = RotationX;
            txtTransformationY.Value = RotationY;
            txtTransformationZ.Value = RotationZ;

            try
            {
                FX64_Utility.IgnoreSelectSetEvents = true;
                // The transformation matrix is built after the fields hold the new translation and
                // rotation values. It is written to the occurrence, followed by a document update
                // and re-selection.
                _occurrence.Transformation = GetTransformationMatrix();
                FX64_Utility.InvApp.ActiveDocument.Update2(true);
                FX64_Utility.SelectOccurenceInInventor(_occurrence);
                FX64_Utility.IgnoreSelectSetEvents = false;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
            bSettingValues = false;
        }

        #region Extendion Macros

        private void cmdDown_Click(object sender, EventArgs e)
        {
            // The down button expands the form, and the up button collapses it.
            this.Extended = true;
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            this.Extended = false;
        }

        public bool Extended
        {
            get
            {
                return this.extended;
            }
            set
            {
                // The setter stores the state and recomputes the form height.
                extended = value;

                // The correction is -39 with a transparent background, plus 5 at 120 DPI or 15 at
                // 144 DPI. Example: transparent at 144 DPI gives -24, so the expanded height is
                // Fit(519) - 24.
                int add = 0;

                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent == true)
                {
                    add = -39;
                }

                float fDpi = CreateGraphics().DpiX;

                if (fDpi == 120f)
                {
                    add = add + 5;
                }
                else if (fDpi == 144f)
                {
                    add = add + 15;
                }

                // The expanded height is based on 519 and the collapsed height on 331. Only the
                // button that reverses the current state stays visible.
                if (extended)
                {
                    Height = FX64_Fonts.Fit(this, 519) + add;
                    cmdUp.Visible = true;
                    cmdDown.Visible = false;
                }
                else
                {
                    Height = FX64_Fonts.Fit(this, 331) + add;
                    cmdUp.Visible = false;
                    cmdDown.Visible = true;
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, before the base form
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
