/*
 * Shows the optical coating stored on an Inventor face or component occurrence, plots it, and
 * writes any change back into the object's "Coating" attribute. A coating is either simple, kept
 * as an "R: x T: y A: z" percentage string, or advanced, kept as the InternalName of an entry in
 * FX64_Utility.Coatings. The constructor fills the coating list and copies the stored attribute
 * into the controls while bInitializingValues blocks saving; the Load handler then clears that
 * flag. After that, the control handlers redraw through DrawChart and persist through SaveValues,
 * which wraps the attribute write in an Inventor transaction. The New, Edit and Delete buttons
 * maintain the coating list through frmCoatingCreator and CustomCoatings.xml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using System.Text;
using ralneDex.Dialogs;
using ralneDex.FX64_Controls;

namespace ralneDex.Controls
{
    public partial class frmOpticCoating : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings, FX64_IInventorObjectReference
    {
        /// <summary>
        /// Starts true so that events raised while the constructor fills controls do not write
        /// attributes. DisplayDataInControl sets it true again, and only the Load handler clears
        /// it.
        /// </summary>
        private bool bInitializingValues = true;

        /// <summary>
        /// The FaceProxy or ComponentOccurrence whose attributes are shown. SaveValues does nothing
        /// while it is null.
        /// </summary>
        public object InventorObject { get; set; }

        /// <summary>
        /// The order matters: the list must be filled before DisplayDataInControl can select a
        /// stored coating in it. The last call enables the matching options panel even when neither
        /// coating radio raised CheckedChanged.
        /// </summary>
        public frmOpticCoating(object Data)
        {
            InitializeComponent();
            // Keeps the window invisible while it is built. The opacity set by the designer is not
            // restored here.
            this.Opacity = 0;
            this.Font = new System.Drawing.Font("Segoe UI", 9, System.Drawing.FontStyle.Regular);
            coating.ChartFont = "Segoe UI";

            this.InventorObject = Data;
            // Selecting the first item raises SelectedIndexChanged, so the chart is drawn once
            // here. SaveValues returns early because the flag is still set.
            FillCombobox();

            DisplayDataInControl(Data);
            // Verstecken oder anzeigen der Kontrollelemente "Einfache Beschichtung" bzw. "Erweiterte Beschichtung" 
            this.radCoating_CheckedChanged(null, null);
        }

        #region Auslesen der Werte der Beschichtung und übermitteln an das Kontrollelement

        /// <summary>
        /// Reads the "Coating" value from the "FX64_Optic_Attributes" set. If the object has no
        /// such set, or is neither a FaceProxy nor a ComponentOccurrence, it returns with neither
        /// coating radio checked, which leaves both option panels disabled.
        /// </summary>
        private void DisplayDataInControl(object argData)
        {
            // Systeminitialisierung
            bInitializingValues = true;
            // Stays null unless the attribute set exists; the early return below depends on this.
            AttributeSet opticAttributes = null;
            OpticData.FX64_Coating coatingObject = null;

            // ist ein Typ 'FaceProxy' angefasst
            if (argData is FaceProxy)
            {
                // gibt es die Attribute eine zusammengesetzte Optik schon?
                if ((argData as FaceProxy).AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                {
                    // Setzen der Variablen 'opticAttributes' an Hand der 'Attributes' Objekte
                    opticAttributes = (argData as FaceProxy).AttributeSets["FX64_Optic_Attributes"];
                }
                else { opticAttributes = null; }
            }
            // ist ein Typ 'ComponentOccurrence' angefasst
            else if (argData is ComponentOccurrence)
            {
                // gibt es die Attribute eine zusammengesetzte Optik schon?
                if ((argData as ComponentOccurrence).AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                {
                    // Setzen der Variablen 'opticAttributes' an Hand der 'Attributes' Objekte
                    opticAttributes = (argData as ComponentOccurrence).AttributeSets["FX64_Optic_Attributes"];
                }
                else { opticAttributes = null; }
            }
            // wenn die Attribute leer sind,
            if (opticAttributes == null) return;

            // anderenfalls Übergeben des Wertes aus den Attributen 'opticAttributes' an 'coatingObject'
            coatingObject = GetCoatingFromInternalName(Convert.ToString(opticAttributes["Coating"].Value));

            // Wenn eine gespeicherte Beschichtung gefunden wurde
            if (coatingObject != null)
            {
                // wählen die Erweiterte Beschichtung 
                //   neue Beschichtung wird an cmbSelectedCoating gesendet
                radAdvancedCoating.Checked = true;

                // Checking the advanced radio above already redrew the chart, and this selection
                // raises SelectedIndexChanged again. Both saves are suppressed by the flag.
                try
                {
                    cmbSelectedCoating.SelectedItem = coatingObject;
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DisplayDataInControl > cmbSelectedCoating.SelectedItem = myCoating");
                }
                // Resets the hidden simple boxes to the designer defaults of 1.5, 98.5 and 0, so a
                // later switch to simple starts from values that sum to 100.
                txtReflection.Text = (1.5).ToString();
                txtTransmission.Text = (98.5).ToString();
                txtAbsorption.Text = "0";
            }
            else
            {
                // anderenfalls: rechnen die Einfache Beschichtung aus
                double[] SimpleCoating = DecodeSimpleCoating(Convert.ToString(opticAttributes["Coating"].Value));
                // Any value that does not match a coating name is treated as a simple string. A
                // malformed value decodes to the fallback 0/100/0.
                txtReflection.Text = SimpleCoating[0].ToString();
                txtTransmission.Text = SimpleCoating[1].ToString();
                txtAbsorption.Text = SimpleCoating[2].ToString();

                // Checked last, so the chart is drawn from the boxes that were just filled.
                radSimpleCoating.Checked = true;
            }

        }

        #endregion

        #region Speichern der Werte in den Attributen des Objekts

        /// <summary>
        /// Skips every write while initializing. This keeps control setup from overwriting the
        /// stored attribute with default values.
        /// </summary>
        private void SaveValues()
        {
            if (bInitializingValues)
                return;

            if (this.InventorObject != null)
            {
                this.saveCoatingToObject(this.InventorObject);
            }
        }

        /// <summary>
        /// Saves the current coating onto obj inside one Inventor transaction and stores the
        /// coating string in the application settings. It also keeps and restores the user's
        /// selection. IgnoreSelectSetEvents stays true for the whole write, so selection changes
        /// made here are not handled as user selections.
        /// </summary>
        private void saveCoatingToObject(object obj)
        {
            // Position reset
            object oldSel = null;
            FX64_Utility.IgnoreSelectSetEvents = true;

            oldSel = null;
            if (FX64_Utility.InvApp != null)
            {
                Document doc = (Document)FX64_Utility.InvApp.ActiveDocument;
                if (doc.SelectSet.Count > 0)
                {
                    // SelectSet is 1-based, so this remembers the first selected entity.
                    oldSel = doc.SelectSet[1];
                }
            }
            AppSettings settings = new AppSettings();
            // Default used when neither branch below assigns a value. For example, a FaceProxy in
            // advanced mode leaves this string, and it is still written to the settings.
            string lastUsedCoating = "R: 0 T: 100 A: 0";

            // Every attribute write below belongs to this transaction. It is ended after the catch
            // blocks, or aborted and set to null on failure, so End is skipped.
            var xferKey = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");
            try
            {
                // Beschichtung wird später gespeichert
                if (this.radSimpleCoating.Checked)
                {
                    // Encodieren der Beschichtungen auf zwei Dezimalstellen
                    lastUsedCoating = EncodeSimpleCoating(new string[] { txtReflection.Text, txtTransmission.Text, txtAbsorption.Text });
                    // Stores the raw box texts, so the stored string matches what the user typed.
                    FX64_Utility.SaveAttribute(obj, "Coating", Inventor.ValueTypeEnum.kStringType, lastUsedCoating);
                }
                else if (this.radAdvancedCoating.Checked)
                {
                    try
                    {
                        if (obj is FaceProxy)
                        {
                            if (radSimpleCoating.Checked)
                            {
                                // Builds a coating from the reflection and absorption values and
                                // passes it to SetCoatingToFace.
                                var coatingObject = new OpticData.FX64_Coating(this.txtReflection.Value, this.txtAbsorption.Value);
                                FX64_Utility.SetCoatingToFace(obj as FaceProxy, coatingObject);
                            }
                            else
                            {
                                FX64_Utility.SetCoatingToFace(obj as FaceProxy, cmbSelectedCoating.SelectedItem as OpticData.FX64_Coating);
                            }
                        }
                        else
                        {
                            // With no selected item the cast yields null, and InternalName throws.
                            // The catch below then offers to create a coating.
                            lastUsedCoating = ((OpticData.FX64_Coating)this.cmbSelectedCoating.SelectedItem).InternalName;
                            //Save LastUsedCoating
                            FX64_Utility.SaveAttribute(obj, "Coating", Inventor.ValueTypeEnum.kStringType, lastUsedCoating);

                            // Signals that a document attribute changed, after the attribute has
                            // been written.
                            AddInServer.OnDocumentChange_Reaction("FX64_Attribute");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                        // Beschichtung nicht gefunden
                        try
                        {
                            // Any failure in the advanced branch opens the creator in New mode.
                            // Refilling the list on OK selects its first item, which raises
                            // SelectedIndexChanged and can call this method again.
                            frmCoatingCreator dlgCoating = new frmCoatingCreator(null, frmCoatingCreator.DialogMode.New);
                            DialogResult dlgCoatingResult = dlgCoating.ShowDialog(FX64_Utility.InvMainFrame);
                            if (dlgCoatingResult == DialogResult.OK)
                            {
                                FillCombobox();
                            }
                        }
                        catch (Exception exCoating)
                        {
                            FX64_Utility.LogException(exCoating);
                            // Only this failure aborts the transaction. If the dialog opens
                            // without error, the transaction is still ended below.
                            xferKey.Abort();
                            xferKey = null;
                            FX64_Utility.Log("Exception in FX64_OpticCoatingControl > saveCoatingToObject > dlgCoating = new ralneDex.Dialogs.frmCoatingCreator");
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                FX64_Utility.LogException(ex);
                xferKey?.Abort();
                xferKey = null;
                // Even after an abort, execution goes on to save the settings and restore the
                // selection.
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > saveCoatingToObject");
            }

            // Zuletzt verwendete Beschichtung wird immer gespeichert.
            settings.Settings.lastUsedCoating = lastUsedCoating;
            // Runs whether or not the attribute write succeeded.
            settings.Save();
            // transaction beenden und
            xferKey?.End();

            // Position restore
            if (FX64_Utility.InvApp != null)
            {
                Document doc = (Document)FX64_Utility.InvApp.ActiveDocument;
                // Restores the old selection only when the write left nothing selected. A
                // selection that still exists is left as it is.
                if (doc.SelectSet.Count == 0)
                {
                    if (oldSel != null)
                    {
                        try
                        {
                            // Select can fail when the remembered entity no longer exists. The
                            // error is logged, and the events flag is still cleared below.
                            doc.SelectSet.Select(oldSel);
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            // object was deleted
                        }
                    }
                }
            }

            // Cleared last, so the restore above is also ignored by the select-set handlers.
            FX64_Utility.IgnoreSelectSetEvents = false;


        }
        #endregion


        #region Encodieren und decodieren der Beschichtung
        /// <summary>
        /// Aufschlüseln der Einfachen Beschichtung. 
        /// </summary>
        /// <returns>Beschichtung als Double Array</returns>
        public static double[] DecodeSimpleCoating(string argSimpleCoatingString)
        {
            try
            {
                // Splitting on both ':' and ' ' with None keeps empty tokens. "R: 1.5 T: 98.5 A:
                // 0" becomes "R", "", "1.5", "T", "", "98.5", "A", "", "0", so the numbers sit at
                // indices 2, 5 and 8.
                string[] strings = argSimpleCoatingString.Split(new string[] { ":", " " }, System.StringSplitOptions.None);
                return new double[3] { Convert.ToDouble(strings[2]), Convert.ToDouble(strings[5]), Convert.ToDouble(strings[8]) };
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DecodeSimpleCoating");
                // Fallback for short or non-numeric strings: 0 reflection, 100 transmission, 0
                // absorption.
                return new double[3] { 0, 100, 0 };
            }
        }

        /// <summary>
        /// Encodieren der Einfachen Beschichtung.
        /// </summary>
        /// <returns>Beschichtung als String</returns>
        public static string EncodeSimpleCoating(double[] argSimpleCoatingValues)
        {
            // Produces the format DecodeSimpleCoating parses. For example, {1.5, 98.5, 0} gives
            // "R: 1.5 T: 98.5 A: 0".
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("R: ");
                sb.Append(argSimpleCoatingValues[0].ToString());
                sb.Append(" T: ");
                sb.Append(argSimpleCoatingValues[1].ToString());
                sb.Append(" A: ");
                sb.Append(argSimpleCoatingValues[2].ToString());

                return sb.ToString();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DecodeSimpleCoating");
                // A null array or one with fewer than three elements ends here. That text does not
                // decode, so decoding it falls back to 0/100/0.
                return "Invalid Numbers!";
            }

        }

        /// <summary>
        /// Encodieren der Einfachen Beschichtung.
        /// </summary>
        /// <returns>Beschichtung als String</returns>
        public static string EncodeSimpleCoating(string[] argSimpleCoatingValues)
        {
            // Copies the texts unchanged, without checking that they are numbers. A null element
            // adds nothing.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("R: ");
                sb.Append(argSimpleCoatingValues[0]);
                sb.Append(" T: ");
                sb.Append(argSimpleCoatingValues[1]);
                sb.Append(" A: ");
                sb.Append(argSimpleCoatingValues[2]);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DecodeSimpleCoating");
                return "Invalid Numbers!";
            }
        }
        #endregion


        #region spezial Register
        /// <summary>
        /// Beschichtung anhand des internen Namens suchen.
        /// </summary>
        public static OpticData.FX64_Coating GetCoatingFromInternalName(string argInternalName)
        {
            // Searches the full list, including entries flagged IsDeleted, so an attribute that
            // names a deleted coating still resolves to it. Returns null when no name matches.
            return FX64_Utility.Coatings.Where(c => c.InternalName == argInternalName).FirstOrDefault();
        }



        // Umschalten des Radiobuttons 'radSimpleCoating' oder 'radAdvancedCoating'
        private void radCoating_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios share this handler, so one switch runs it twice: once for the radio
            // being unchecked and once for the one being checked.
            pnlAdvancedCoatingOptions.Enabled = radAdvancedCoating.Checked;
            pnlSimpleCoatingOptions.Enabled = radSimpleCoating.Checked;
            DrawChart();
            SaveValues();
        }

        /// <summary>
        /// Shared by the three percentage boxes. Absorption is derived as 100 - (R + T): R 1.5 and
        /// T 98.5 give 0, which is valid, while R 60 and T 50 give -10, which turns all three boxes
        /// red and shows "?".
        /// </summary>
        private void _TextChanged(object sender, EventArgs e)
        {
            if (bInitializingValues)
                return;

            // Reacts only while the changed box, reflection and transmission hold valid numbers.
            if ((sender as FX64_NumericBox).ValidNumber && txtReflection.ValidNumber && txtTransmission.ValidNumber)
            {
                double Absorption = 100 - (Convert.ToDouble(txtReflection.Text) + Convert.ToDouble(txtTransmission.Text));
                if (Absorption >= 0 && Absorption <= 100)
                {
                    txtReflection.ForeColor = FX64_Utility.ForeColor;
                    txtTransmission.ForeColor = FX64_Utility.ForeColor;
                    txtAbsorption.ForeColor = FX64_Utility.ForeColor;

                    // Setting the absorption text can re-enter this handler with txtAbsorption as
                    // sender. The value is recomputed from R and T, so the result is the same.
                    txtAbsorption.Text = Absorption.ToString();
                    DrawChart();
                    // Redraws and saves only for a valid split. An out-of-range entry is neither
                    // drawn nor stored.
                    SaveValues();
                }
                else
                {
                    txtReflection.ForeColor = System.Drawing.Color.Red;
                    txtTransmission.ForeColor = System.Drawing.Color.Red;
                    txtAbsorption.ForeColor = System.Drawing.Color.Red;

                    txtAbsorption.Text = "?";
                }
            }
        }

        /// <summary>
        /// Lists only coatings not flagged IsDeleted. BeginUpdate and EndUpdate avoid a repaint for
        /// each added item.
        /// </summary>
        private void FillCombobox()
        {
            this.cmbSelectedCoating.BeginUpdate();
            this.cmbSelectedCoating.Items.Clear();
            foreach (OpticData.FX64_Coating coating in FX64_Utility.Coatings)
            {
                if (coating.IsDeleted)
                    continue;

                cmbSelectedCoating.Items.Add(coating);
            }
            this.cmbSelectedCoating.EndUpdate();

            // Always selects the first item when one exists, replacing any earlier selection. This
            // raises SelectedIndexChanged, which redraws and saves.
            if (this.cmbSelectedCoating.Items.Count > 0)
                this.cmbSelectedCoating.SelectedItem = this.cmbSelectedCoating.Items[0];
        }

        /// <summary>
        /// Turns the active coating into (wavelength, value) pairs for the checked quantity and
        /// draws them. It returns without drawing when no coating mode or quantity is checked, when
        /// there is no usable coating, or when absorption is not numeric.
        /// </summary>
        internal void DrawChart()
        {
            List<OpticData.FX64_CoatingItem> _data = null;

            if (radSimpleCoating.Checked)
            {
                // While the absorption box shows "?", the chart keeps its last drawing.
                if (!double.TryParse(txtAbsorption.Text, out _))
                    return;
                _data = new List<OpticData.FX64_CoatingItem>();
                // A simple coating has no spectrum, so two points at 380 and 780 carry the same
                // values and draw a flat line across that range.
                _data.Add(new OpticData.FX64_CoatingItem(380, Convert.ToDouble(txtReflection.Text), Convert.ToDouble(txtAbsorption.Text)));
                _data.Add(new OpticData.FX64_CoatingItem(780, Convert.ToDouble(txtReflection.Text), Convert.ToDouble(txtAbsorption.Text)));
            }
            else if (radAdvancedCoating.Checked)
            {
                // Typüberprüfung für das Kontrollelement 'cmbSelectedCoating'
                if (cmbSelectedCoating.SelectedItem is OpticData.FX64_Coating coating)
                {
                    // Uses the selected coating's stored spectrum directly.
                    _data = coating.CoatingData;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }


            // The checked quantity radio's caption, used as the legend text.
            string legendLable = "";
            var pairs = new List<double[]>();


            if (radReflection.Checked)
            {
                legendLable = radReflection.Text;
                foreach (var item in _data)
                {
                    pairs.Add(new double[] { item.Wavelength, item.Reflection });
                }
            }
            else if (radAbsorption.Checked)
            {
                legendLable = radAbsorption.Text;
                foreach (var item in _data)
                {
                    pairs.Add(new double[] { item.Wavelength, item.Absorption });
                }
            }
            else if (radTransmission.Checked)
            {
                legendLable = radTransmission.Text;
                foreach (var item in _data)
                {
                    pairs.Add(new double[] { item.Wavelength, item.Transmission });
                }
            }
            else
            {
                return;
            }


            // Pair.First decides if new Range needed
            double max = pairs.Max(pair => pair[0]);
            // The X range always covers at least 380 to 780 and is widened to the data. For
            // example, data from 300 to 1100 gives a range of 800.
            double min = pairs.Min(pair => pair[0]);
            double step = 50; // Step Width for gridlines defaul 50 > 400nm


            // Widens the range to cover at least 380 to 780.
            if (max < 780) { max = 780; }
            if (min > 380) { min = 380; }

            // Grid step by range: up to 400 keeps 50, above 400 to 1000 uses 100, above 1000 to
            // 2000 uses 250, and above 2000 uses 500. The example range of 800 gets 100, and the
            // simple 380–780 line, a range of exactly 400, gets 50.
            double range = max - min;

            if (range > 2000) { step = 500; }
            if (range > 1000 && range <= 2000) { step = 250; }
            if (range > 400 && range <= 1000) { step = 100; }


            // The Y axis is fixed at 0 to 100 percent with 25-percent grid lines. The X label
            // comes from the shared resource manager.
            coating.DrawChart(pairs, min, max, step, // X Axis Entries first value is used for GridLine Width
                0.0, 100.0, 25.0,// Y Axis Entries
                FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"),
                legendLable, legendLable);


            // Recomputes the axis scales after the new data is set, before Refresh repaints.
            coating.ZedGraph.AxisChange();



            coating.ZedGraph.Refresh();

            this.Invalidate();
        }


        /// <summary>
        /// Also raised by FillCombobox and by selections set from code. All of these save unless
        /// the flag is set.
        /// </summary>
        private void cmbSelectedCoating_SelectedIndexChanged(object sender, EventArgs e)
        {
            DrawChart();
            SaveValues();
        }

        /// <summary>
        /// Shared by the three quantity radios. Only the radio that becomes checked redraws, so
        /// each switch draws once and does not save, because the quantity shown is not stored.
        /// </summary>
        private void radReflection_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                DrawChart();
            }
        }

        /// <summary>
        /// From this point on, control changes are written to the Inventor object.
        /// </summary>
        private void FX64_OpticCoatingControl_Load(object sender, EventArgs e)
        {
            bInitializingValues = false;
        }

        private void cmdAddCoatingToFaces_Click(object sender, EventArgs e)
        {
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.AddCoatingToFace)
            {
                FX64_InventorObjectSelection invObjSel = new FX64_InventorObjectSelection();
                var Faces = invObjSel.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, FX64_InventorObjectSelection.EdgeEnum.Any);
                if (Faces != null)
                {
                    this.saveCoatingToObject(Faces);
                }
            }
            else
            {
                FX64_InventorObjectSelection invObjSel = new FX64_InventorObjectSelection();
                var compOccurrence = invObjSel.SelectInventorEntity<ComponentOccurrence>(
                    SelectionFilterEnum.kPartOrAssemblyObjectFilter,
                    FX64_InventorObjectSelection.EdgeEnum.Any);

                if (compOccurrence != null)
                {
                    this.saveCoatingToObject(compOccurrence);
                }
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Only German overrides the two captions. In every other language they keep the resource
        /// texts.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                radAdvancedCoating.Text = "Erweiterte Besch.";
                radSimpleCoating.Text = "Einfache Besch. in %";
            }
        }

        public void SaveSettings()
        {
            AppSettings settings = new AppSettings();
            // Persists only the window position.
            settings.Settings.frmOpticCoating = this.Location;
            settings.Save();
        }

        public void LoadSettings()
        {
            AppSettings settings = new AppSettings();
            // ValidateLocation vets the stored position before it is applied.
            this.Location = AppSettings.ValidateLocation(settings.Settings.frmOpticCoating);
        }

        #endregion

        #region Edit- und New-Button

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            EditOrNewCoating(true);
        }

        private void cmdNew_Click(object sender, EventArgs e)
        {
            EditOrNewCoating(false);
        }

        /// <summary>
        /// Removes a custom coating by flagging it IsDeleted, not by taking it out of the list.
        /// Predefined coatings are refused with a message.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            // Beschichtung löschbar machen
            // Typumwandlung
            var myCoating = FX64_Utility.Coatings.Where(coating => coating.InternalName.Equals((cmbSelectedCoating.SelectedItem as OpticData.FX64_Coating).InternalName)).FirstOrDefault();

            // The coating is looked up by InternalName in the full list, and the instance found
            // there is the one that gets flagged.
            if (!myCoating.IsCustomCoating)
            {
                String BoxText = "";
                if (FX64_Utility.Language == "Deutsch") BoxText = "Die vorgegebenen Beschichtungen können nicht gelöscht werden!";
                else BoxText = Lang.Tr("You cannot delete the pre-defined coatings!");

                MessageBox.Show(BoxText, "FX64 LambdaSpect",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (myCoating != null)
            {
                myCoating.IsDeleted = true;

                // The deleted coating drops out of the refilled list, and the first remaining item
                // is selected and saved to the current object.
                FillCombobox();
                // Neue XML-Datei schreiben
                string filename = System.IO.Path.Combine(FX64_Utility.SystemFolder, @"Data\Coating\CustomCoatings.xml");
                // The filter tests only IsCustomCoating, so the written file still contains the
                // flagged coating along with its IsDeleted value.
                FX64_Serialization.writeXML(FX64_Utility.Coatings.Where(coating => coating.IsCustomCoating).ToList(), filename);
            }
        }

        /// <summary>
        /// Picks the dialog mode from the button and the selection. Editing a custom coating uses
        /// Edit, editing a predefined one uses EditCopy, and New ignores the selection apart from
        /// passing it to the dialog.
        /// </summary>
        private void EditOrNewCoating(bool bEdit)
        {
            // Typumwandlung
            var myCoating = cmbSelectedCoating.SelectedItem as OpticData.FX64_Coating;
            frmCoatingCreator.DialogMode myMode;

            if (bEdit)
            {
                if (myCoating.IsCustomCoating)
                    myMode = frmCoatingCreator.DialogMode.Edit;

                else
                    myMode = frmCoatingCreator.DialogMode.EditCopy;
            }
            else
            {
                myMode = frmCoatingCreator.DialogMode.New;
            }

            frmCoatingCreator dlgCoating = new frmCoatingCreator(myCoating, myMode);

            if (dlgCoating.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
            {
                // Refilling selects the first item and already saves once. The code below then
                // moves the selection to the dialog's coating and saves again.
                FillCombobox();
                // Beschichtung Auswählen und anzeigen
                if (this.cmbSelectedCoating.Items.Count > 0)
                {
                    if (dlgCoating.CurrentCoating == null)
                    {
                        // With no CurrentCoating from the dialog, the first item stays selected.
                        cmbSelectedCoating.SelectedItem = cmbSelectedCoating.Items[0];
                        SaveValues();
                    }
                    else
                    {
                        // Typumwandlung
                        var item = cmbSelectedCoating.Items.OfType<OpticData.FX64_Coating>().FirstOrDefault(item => item.InternalName == dlgCoating.CurrentCoating.InternalName);
                        // No match is found if the coating is flagged deleted or its name is not
                        // in the list, and then the first item stays selected.
                        if (item != null)
                        {
                            cmbSelectedCoating.SelectedItem = item;
                            SaveValues();
                        }
                    }

                }
            }
        }
        #endregion
    }
}
