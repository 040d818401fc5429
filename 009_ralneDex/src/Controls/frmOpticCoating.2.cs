/*
 * Edits the optical coating stored as the "Coating" attribute of an Inventor face or component
 * occurrence, offering either a simple reflection/transmission/absorption percentage triple or a
 * named coating from FX64_Utility.Coatings. The constructor reads the existing attribute into the
 * controls, and afterwards every edit flows through DrawChart to redraw the spectrum graph and
 * through SaveValues to write the attribute back inside an Inventor transaction. The shared flag
 * bInitializingValues suppresses saving while values are loaded programmatically. Simple coatings
 * are stored as a text of the form "R: x T: y A: z", named coatings by their InternalName, and the
 * last value written is also kept in AppSettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ralneDex.Dialogs;
using ralneDex.FX64_Controls;
using Inventor;
using OpticData;

namespace ralneDex.Controls
{
    public partial class frmOpticCoating : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings, FX64_IInventorObjectReference
    {
        /// <summary>
        /// Selection filters handed to SelectInventorEntity when the user picks a face or an
        /// occurrence in cmdAddCoatingToFaces_Click.
        /// </summary>
        private const SelectionFilterEnum FaceSelectionFilter = (SelectionFilterEnum)15877;
        private const SelectionFilterEnum OccurrenceSelectionFilter = (SelectionFilterEnum)16643;

        /// <summary>
        /// Target of SaveValues; set once from the constructor argument and expected to be a
        /// FaceProxy or ComponentOccurrence for the attribute lookup in DisplayDataInControl to
        /// find anything.
        /// </summary>
        public object InventorObject { get; set; }

        /// <summary>
        /// While true, SaveValues and _TextChanged do nothing, so control events raised by loading
        /// values are not written back to Inventor. It starts true so events during construction
        /// are ignored too.
        /// </summary>
        private bool bInitializingValues = true;

        #region Konstruktor und Dispose()

        /// <summary>
        /// Order matters: the combobox must be filled before DisplayDataInControl can select a
        /// named coating in it, and the final radCoating_CheckedChanged call enables the matching
        /// panel and draws the first chart while the flag still blocks saving.
        /// </summary>
        public frmOpticCoating(object Data)
        {
            InitializeComponent();

            // make the form transparent to prevent flicker in combobox if opened
            this.Opacity = 0;

            this.InventorObject = Data;

            FillCombobox();

            DisplayDataInControl(Data);
            bInitializingValues = true;
            radCoating_CheckedChanged(null, null);
            bInitializingValues = false;
        }

        /// <summary>
        /// Reads the "Coating" value from the object's "FX64_Optic_Attributes" set. A value
        /// matching a known coating's InternalName selects advanced mode and resets the text boxes
        /// to 1.5/98.5/0; any other value is parsed as a simple string. Objects of other types, or
        /// without the set, leave the controls untouched.
        /// </summary>
        private void DisplayDataInControl(object argData)
        {
            bInitializingValues = true;

            AttributeSet attributeSet = null;

            try
            {
                #region Get AttributeSet to load parameters from

                // Only FaceProxy and ComponentOccurrence carry attributes here; for anything else
                // attributeSet stays null and the method just clears the flag.
                if (argData is FaceProxy)
                {
                    if ((argData as FaceProxy).AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                    {
                        attributeSet = (argData as FaceProxy).AttributeSets.get_Item("FX64_Optic_Attributes");
                    }
                    else
                    {
                        attributeSet = null;
                    }
                }
                else if (argData is ComponentOccurrence)
                {
                    if ((argData as ComponentOccurrence).AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                    {
                        attributeSet = (argData as ComponentOccurrence).AttributeSets.get_Item("FX64_Optic_Attributes");
                    }
                    else
                    {
                        attributeSet = null;
                    }
                }

                #endregion
            }
            catch
            {
                // A COM failure is only logged; attributeSet then stays null and the controls keep
                // their designer defaults.
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DisplayDataInControl > AttributeSets.item( FX64_Optic_Attributes)");
            }

            if ((attributeSet != null))
            {
                // GetCoatingFromInternalName returns null when no coating has this name, which is
                // how a simple "R: .. T: .. A: .." value is told apart from a named coating.
                FX64_Coating selectedCoating = GetCoatingFromInternalName(attributeSet.get_Item("Coating").Value.ToString());

                if (selectedCoating != null)
                {
                    // Checking the radio button raises radCoating_CheckedChanged, but SaveValues
                    // returns early because bInitializingValues is true here.
                    radAdvancedCoating.Checked = true;
                    try { cmbSelectedCoating.SelectedItem = selectedCoating; }
                    catch { FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DisplayDataInControl > cmbSelectedCoating.SelectedItem = myCoating"); }

                    txtReflection.Text = 1.5.ToString();
                    txtTransmission.Text = 98.5.ToString();
                    txtAbsorption.Text = "0";
                }
                else
                {
                    // An unparsable value falls back to R 0, T 100, A 0 inside
                    // DecodeSimpleCoating, so CoatingValues always has three entries.
                    double[] CoatingValues = DecodeSimpleCoating(attributeSet.get_Item("Coating").Value.ToString());
                    txtReflection.Text = CoatingValues[0].ToString();
                    txtTransmission.Text = CoatingValues[1].ToString();
                    txtAbsorption.Text = CoatingValues[2].ToString();
                    radSimpleCoating.Checked = true;
                }

            }
            bInitializingValues = false;
        }

        /// <summary>
        /// Central write path for the control events; it skips during initialization and when no
        /// target object was given.
        /// </summary>
        private void SaveValues()
        {
            if (bInitializingValues)
            {
                return;
            }
            else if (InventorObject != null)
            {
                this.saveCoatingToObject(InventorObject);
            }
        }

        /// <summary>
        /// Writes the current coating to obj inside one Inventor transaction, then stores the
        /// written text as lastUsedCoating in AppSettings. The first selected entity is remembered
        /// first and reselected at the end if the selection was emptied meanwhile;
        /// IgnoreSelectSetEvents stays set for the whole operation.
        /// </summary>
        private void saveCoatingToObject(Object obj)
        {
            Object selectSetFace = null;

            // remember selected face/edge
            FX64_Utility.IgnoreSelectSetEvents = true;
            selectSetFace = null;
            if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
            {
                // Inventor's SelectSet is indexed from 1, so this is the first selected entity.
                selectSetFace = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
            }

            AppSettings settings = new AppSettings();
            // Default remembered coating, used as lastUsedCoating when neither mode is checked or
            // the advanced branch fails before assigning it.
            string tempLastUsedCoating = "R: 0 T: 100 A: 0";

            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");

            try
            {
                if (radSimpleCoating.Checked)
                {
                    // The text box contents are stored as typed, so the saved string follows the
                    // current culture's number format.
                    tempLastUsedCoating = EncodeSimpleCoating(new string[] { txtReflection.Text, txtTransmission.Text, txtAbsorption.Text });
                    FX64_Utility.SaveAttribute(obj, "Coating", ValueTypeEnum.kStringType, tempLastUsedCoating);
                }
                else if (radAdvancedCoating.Checked)
                {
                    // Any exception while storing the advanced coating opens the coating creator
                    // in New mode so the user can create one; a confirmed dialog refills the
                    // combobox.
                    try
                    {
                        if (obj is FaceProxy)
                        {
                            // in Face mode
                            if (radSimpleCoating.Checked)
                            {
                                FX64_Utility.SetCoatingToFace(obj as FaceProxy, new FX64_Coating(txtReflection.Value, txtAbsorption.Value));
                            }
                            else
                            {
                                FX64_Utility.SetCoatingToFace(obj as FaceProxy, cmbSelectedCoating.SelectedItem as FX64_Coating);
                            }
                        }
                        else
                        {
                            // not in Face mode --> normal coating mode
                            tempLastUsedCoating = (cmbSelectedCoating.SelectedItem as FX64_Coating).InternalName;
                            FX64_Utility.SaveAttribute(obj, "Coating", ValueTypeEnum.kStringType, tempLastUsedCoating);

                            // Only occurrence attributes trigger this document-change
                            // notification; the face path above does not.
                            AddInServer.OnDocumentChange_Reaction("FX64_Attribute");
                        }
                    }
                    catch
                    {
                        try
                        {
                            frmCoatingCreator dlgCoating = new frmCoatingCreator(null, frmCoatingCreator.DialogMode.New);
                            if (dlgCoating.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
                            {
                                FillCombobox();
                            }
                        }
                        catch
                        {
                            // If the dialog itself fails, the transaction is aborted and nulled so
                            // the later trans?.End() is skipped.
                            trans.Abort();
                            trans = null;
                            FX64_Utility.Log("Exception in FX64_OpticCoatingControl > saveCoatingToObject > dlgCoating = new iLLumina.Dialogs.frmCoatingCreator");
                        }
                    }
                }
            }
            catch
            {
                trans?.Abort();
                trans = null;
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > saveCoatingToObject");
            }

            // Runs even after an exception, so the settings receive whatever tempLastUsedCoating
            // held at that point.
            settings.Settings.lastUsedCoating = tempLastUsedCoating;
            settings.Save();

            trans?.End();

            // reselect face/edge if empty
            if (FX64_Utility.InvApp != null)
            {
                // Reselection only happens when the set is empty, so a selection made by the user
                // in the meantime is not overwritten.
                if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0)
                {
                    if (selectSetFace != null)
                    {
                        try { FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectSetFace); }
                        catch { }
                    }
                }
            }
            FX64_Utility.IgnoreSelectSetEvents = false;
        }

        #endregion

        #region Auflistung und Decode der Simple-Coating-Werte

        /// <summary>
        /// Splitting on both ":" and " " with StringSplitOptions.None keeps empty entries, so "R:
        /// 1.5 T: 98.5 A: 0" becomes R, "", 1.5, T, "", 98.5, A, "", 0 and the values sit at
        /// indexes 2, 5 and 8.
        /// </summary>
        public static double[] DecodeSimpleCoating(string argSimpleCoatingString)
        {
            try
            {
                string[] CoatingStringPieces = argSimpleCoatingString.Split(new string[] { ":", " " }, StringSplitOptions.None);
                double[] result = new double[3];

                result[0] = Convert.ToDouble(CoatingStringPieces[2]);
                result[1] = Convert.ToDouble(CoatingStringPieces[5]);
                result[2] = Convert.ToDouble(CoatingStringPieces[8]);

                return result;
            }
            catch
            {
                // On any parse failure the result is {0, 100, 0}, i.e. full transmission.
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DecodeSimpleCoating");
                double[] result = new double[3];
                result[1] = 100;
                return result;
            }

        }

        public static string EncodeSimpleCoating(double[] argSimpleCoatingValues)
        {
            try
            {
                System.Text.StringBuilder CoatingStringBuilder = new System.Text.StringBuilder();

                CoatingStringBuilder.Append("R: ");
                CoatingStringBuilder.Append(argSimpleCoatingValues[0].ToString());
                CoatingStringBuilder.Append(" T: ");
                CoatingStringBuilder.Append(argSimpleCoatingValues[1].ToString());
                CoatingStringBuilder.Append(" A: ");
                CoatingStringBuilder.Append(argSimpleCoatingValues[2].ToString());

                return CoatingStringBuilder.ToString();
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DecodeSimpleCoating");
                return "Invalid Numbers!";
            }
        }

        /// <summary>
        /// String overload used by saveCoatingToObject with the raw text box contents; values are
        /// inserted unchanged, e.g. {"1.5", "98.5", "0"} gives "R: 1.5 T: 98.5 A: 0".
        /// </summary>
        public static string EncodeSimpleCoating(string[] argSimpleCoatingValues)
        {
            try
            {
                System.Text.StringBuilder CoatingStringBuilder = new System.Text.StringBuilder();

                CoatingStringBuilder.Append("R: ");
                CoatingStringBuilder.Append(argSimpleCoatingValues[0]);
                CoatingStringBuilder.Append(" T: ");
                CoatingStringBuilder.Append(argSimpleCoatingValues[1]);
                CoatingStringBuilder.Append(" A: ");
                CoatingStringBuilder.Append(argSimpleCoatingValues[2]);

                return CoatingStringBuilder.ToString();
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_OpticCoatingControl > DecodeSimpleCoating");
                return "Invalid Numbers!";
            }
        }

        #endregion

        #region Diverse Datenaufbereitungen

        /// <summary>
        /// Searches the full coating list, including entries flagged IsDeleted, and returns null
        /// when no InternalName matches.
        /// </summary>
        public static FX64_Coating GetCoatingFromInternalName(string argInternalName)
        {
            return FX64_Utility.Coatings.Where(c => c.InternalName == argInternalName).FirstOrDefault();
        }

        #endregion

        #region Events

        /// <summary>
        /// Shared by both mode radio buttons; enables only the panel of the checked mode, then
        /// redraws and saves.
        /// </summary>
        private void radCoating_CheckedChanged(object sender, EventArgs e)
        {
            pnlAdvancedCoatingOptions.Enabled = radAdvancedCoating.Checked;
            pnlSimpleCoatingOptions.Enabled = radSimpleCoating.Checked;

            DrawChart();
            SaveValues();
        }

        /// <summary>
        /// Shared by all three percentage boxes: absorption is derived as 100 minus reflection plus
        /// transmission. For R 1.5 and T 98.5 that gives 0; for R 60 and T 50 it gives -10, so all
        /// boxes turn red, absorption shows "?" and nothing is drawn or saved.
        /// </summary>
        private void _TextChanged(object sender, EventArgs e)
        {
            if (bInitializingValues)
            {
                return;
            }

            if ((sender as FX64_NumericBox).ValidNumber && txtReflection.ValidNumber && txtTransmission.ValidNumber)
            {
                double x2 = 100 - (Convert.ToDouble(txtReflection.Text) + Convert.ToDouble(txtTransmission.Text));

                if (x2 >= 0 && x2 <= 100)
                {
                    txtReflection.ForeColor = FX64_Utility.ForeColor;
                    txtTransmission.ForeColor = FX64_Utility.ForeColor;
                    txtAbsorption.ForeColor = FX64_Utility.ForeColor;

                    txtAbsorption.Text = x2.ToString();

                    DrawChart();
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
        /// Lists only coatings not flagged IsDeleted and preselects the first one. Setting
        /// SelectedItem raises SelectedIndexChanged, so outside initialization this also redraws
        /// and saves.
        /// </summary>
        private void FillCombobox()
        {
            cmbSelectedCoating.BeginUpdate();
            cmbSelectedCoating.Items.Clear();

            foreach (FX64_Coating myCoating in FX64_Utility.Coatings)
            {
                if (!myCoating.IsDeleted)
                    cmbSelectedCoating.Items.Add(myCoating);
            }

            cmbSelectedCoating.EndUpdate();

            if (cmbSelectedCoating.Items.Count > 0)
            {
                cmbSelectedCoating.SelectedItem = cmbSelectedCoating.Items[0];
            }
        }

        /// <summary>
        /// Builds the points for the checked quantity from either the simple values or the selected
        /// coating's CoatingData, then sizes the X axis. The range always covers at least 380 to
        /// 780 nm, and the tick step grows with the span: data from 300 to 1100 nm gives a range of
        /// 800 and a step of 100, while the minimum 400 stays at 50.
        /// </summary>
        internal void DrawChart()
        {
            List<FX64_CoatingItem> CoatingItems = null;

            if (radSimpleCoating.Checked)
            {
                CoatingItems = new List<FX64_CoatingItem>();

                double absorptionValue;
                // Absorption may hold "?" after invalid input; in that case the chart is left
                // unchanged.
                if (!double.TryParse(txtAbsorption.Text, out absorptionValue))
                {
                    return;
                }

                // A simple coating is flat, so two points at the ends of the 380 to 780 nm band
                // describe it completely.
                CoatingItems.Add(new FX64_CoatingItem(380.0, Convert.ToDouble(txtReflection.Text), Convert.ToDouble(txtAbsorption.Text)));
                CoatingItems.Add(new FX64_CoatingItem(780.0, Convert.ToDouble(txtReflection.Text), Convert.ToDouble(txtAbsorption.Text)));
            }
            else if (radAdvancedCoating.Checked)
            {
                FX64_Coating myCoating = cmbSelectedCoating.SelectedItem as FX64_Coating;

                if (myCoating != null)
                {
                    CoatingItems = myCoating.CoatingData;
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

            string YAxisTitle = "";
            List<double[]> pointsList = new List<double[]>();

            if (radReflection.Checked)
            {
                YAxisTitle = radReflection.Text;

                foreach (var item in CoatingItems)
                {
                    pointsList.Add(new double[] { item.Wavelength, item.Reflection });
                }
            }
            else if (radAbsorption.Checked)
            {
                YAxisTitle = radAbsorption.Text;

                foreach (var item in CoatingItems)
                {
                    pointsList.Add(new double[] { item.Wavelength, item.Absorption });
                }
            }
            else if (radTransmission.Checked)
            {
                YAxisTitle = radTransmission.Text;

                foreach (var item in CoatingItems)
                {
                    pointsList.Add(new double[] { item.Wavelength, item.Transmission });
                }
            }
            else
            {
                return;
            }

            #region Create Graph parameters

            double lambdaMax = pointsList.Max(pair => pair[0]);
            double lambdaMin = pointsList.Min(pair => pair[0]);
            double stepX = 50.0;

            if (lambdaMax < 780) lambdaMax = 780;
            if (lambdaMin > 380) lambdaMin = 380;

            double range = lambdaMax - lambdaMin;

            if (range > 2000)
                stepX = 500;
            if (range > 1000 && range <= 2000)
                stepX = 250;
            if (range > 400 && range <= 1000)
                stepX = 100;

            #endregion

            // The Y axis is fixed at 0 to 100 percent with ticks every 25, for all three
            // quantities.
            coating.DrawChart(pointsList, lambdaMin, lambdaMax, stepX, 0, 100, 25, FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), YAxisTitle, YAxisTitle);
            coating.ZedGraph.AxisChange();
            coating.ZedGraph.Refresh();
            this.Invalidate();
        }

        private void cmbSelectedCoating_SelectedIndexChanged(object sender, EventArgs e)
        {
            DrawChart();
            SaveValues();
        }

        /// <summary>
        /// Shared by the three quantity radio buttons. CheckedChanged fires both for the button
        /// being cleared and for the one being checked, so redrawing only for the checked one draws
        /// once per switch.
        /// </summary>
        private void radReflection_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                DrawChart();
            }
        }

        #endregion

        /// <summary>
        /// Clears the initialization flag once the form has loaded.
        /// </summary>
        private void FX64_OpticCoatingControl_Load(object sender, EventArgs e)
        {
            bInitializingValues = false;
        }

        /// <summary>
        /// Depending on the AddCoatingToFace setting, lets the user pick a face or a component
        /// occurrence and writes the current coating to it; cancelling the pick leaves a null
        /// result and nothing is saved.
        /// </summary>
        private void cmdAddCoatingToFaces_Click(object sender, EventArgs e)
        {
            FX64_InventorObjectSelection myStandardSelection = null;

            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.AddCoatingToFace == true)
            {
                myStandardSelection = new FX64_InventorObjectSelection();

                FaceProxy selectedFace = myStandardSelection.SelectInventorEntity<FaceProxy>(FaceSelectionFilter,
                                                                                             FX64_InventorObjectSelection.EdgeEnum.Any);

                if (selectedFace != null)
                {
                    this.saveCoatingToObject(selectedFace);
                }
            }
            else
            {
                myStandardSelection = new FX64_InventorObjectSelection();

                ComponentOccurrence selectedComponentOccurrence = myStandardSelection.SelectInventorEntity<ComponentOccurrence>(OccurrenceSelectionFilter,
                                                                                                                                FX64_InventorObjectSelection.EdgeEnum.Any);

                if (selectedComponentOccurrence != null)
                {
                    saveCoatingToObject(selectedComponentOccurrence);
                }
            }
        }
        #region Implementation of FX64_ILocalizable

        /// <summary>
        /// Only German gets replacement texts; for any other language the texts from the resources
        /// stay.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                radAdvancedCoating.Text = "Erweiterte Besch.";
                radSimpleCoating.Text = "Einfache Besch. in %";
            }
        }

        #endregion

        #region Implementation of FX64_IFormWithSettings

        /// <summary>
        /// Only the form location is stored; AppSettings.ValidateLocation is applied when it is
        /// read back.
        /// </summary>
        public void SaveSettings()
        {
            new AppSettings
            {
                Settings =
                {
                    frmOpticCoating = Location
                }
            }.Save();
        }

        public void LoadSettings()
        {
            var settings = new AppSettings();
            Location = AppSettings.ValidateLocation(settings.Settings.frmOpticCoating);
        }
        #endregion

        #region Edit / New / Delete Buttons
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            EditOrNewCoating(true);
        }

        private void cmdNew_Click(object sender, EventArgs e)
        {
            EditOrNewCoating(false);
        }

        /// <summary>
        /// Pre-defined coatings are refused with a message. A custom coating is only flagged
        /// IsDeleted, so FillCombobox hides it, and every custom coating, including the flagged
        /// one, is written back to CustomCoatings.xml below the system folder.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            FX64_Coating selectedCoating = FX64_Utility.Coatings.FirstOrDefault(coating => coating.InternalName.Equals((cmbSelectedCoating.SelectedItem as FX64_Coating).InternalName));

            if (selectedCoating.IsCustomCoating == false)
            {
                String mymessage = "";
                if (FX64_Utility.Language == "Deutsch")
                {
                    mymessage = "Die vorgegebenen Beschichtungen können nicht gelöscht werden!";
                }
                else
                {
                    mymessage = "You cannot delete the pre-defined coatings!";
                }
                MessageBox.Show(mymessage, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (selectedCoating != null)
            {
                selectedCoating.IsDeleted = true;
                FillCombobox();

                string xmlFilePath = System.IO.Path.Combine(FX64_Utility.SystemFolder, @"Data\Coating\CustomCoatings.xml");
                FX64_Serialization.writeXML(FX64_Utility.Coatings.Where(coating => coating.IsCustomCoating == true).ToList(), xmlFilePath);
            }
        }
        #endregion

        /// <summary>
        /// Edit opens a custom coating directly but a pre-defined one as an editable copy; New
        /// still passes the current coating to the dialog. After OK the list is refilled and the
        /// coating the dialog reports is selected by InternalName, falling back to the first entry
        /// when it reports none, and then saved.
        /// </summary>
        private void EditOrNewCoating(Boolean bEdit)
        {
            FX64_Coating currentCoating = cmbSelectedCoating.SelectedItem as FX64_Coating;

            frmCoatingCreator.DialogMode ThisDialogMode;

            if (bEdit)
            {
                if (currentCoating.IsCustomCoating)
                    ThisDialogMode = frmCoatingCreator.DialogMode.Edit;
                else
                    ThisDialogMode = frmCoatingCreator.DialogMode.EditCopy;
            }
            else
            {
                ThisDialogMode = frmCoatingCreator.DialogMode.New;
            }

            frmCoatingCreator dlgCoating = new frmCoatingCreator(currentCoating, ThisDialogMode);
            if (dlgCoating.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
            {
                FillCombobox();
                if (cmbSelectedCoating.Items.Count > 0)
                {
                    if (dlgCoating.CurrentCoating == null)
                    {
                        cmbSelectedCoating.SelectedItem = cmbSelectedCoating.Items[0];
                        SaveValues();
                    }
                    else
                    {
                        FX64_Coating myCoating2 = cmbSelectedCoating.Items.OfType<FX64_Coating>().
                                                                       FirstOrDefault(item => item.InternalName == dlgCoating.CurrentCoating.InternalName);
                        if (myCoating2 != null)
                        {
                            cmbSelectedCoating.SelectedItem = myCoating2;
                            SaveValues();
                        }
                    }
                }
            }
        }
    }
}
