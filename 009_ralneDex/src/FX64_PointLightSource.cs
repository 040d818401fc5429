/*
 * Provides the editing panel for a point light source tied to an Inventor component occurrence,
 * showing its spectrum, ray count, power and ray distribution. A constructor or SetSource builds
 * an FX64_LightSourcePoint from the occurrence, and FillControls copies its beam values into the
 * controls while bInitializingValues holds back saving. After that, control events go through
 * SetSpectrum and SetIntensity and end in SaveValues, which writes the spectrum and ray count back
 * and calls SaveDataToOccurrence. Power is entered in watts or in lumens: the enabled box is the
 * input and the other is recalculated from the spectrum's luminous efficacy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using static ralneDex.IES.FX64_IES;
using System.Drawing;
using System.ComponentModel.Design;
using ralneDex.Classes.Interfaces;
using ralneDex.Templates;

namespace ralneDex
{
    public class FX64_PointLightSource : UserControl, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILightSourceControl, FX64_ILocalizable
    {
        IES.FX64_IES currentIESFile;

        private bool _bSettingValues;

        private OpticData.FX64_Spectrum _selectedSpectrum = null;

        /// <summary>
        /// True while controls are being filled from code; the change handlers and SaveValues check
        /// it so that filling the controls does not write back to the occurrence.
        /// </summary>
        private bool bInitializingValues;

        private IContainer components;
        public Label label1;
        public ComboBox cmbSelectedSpectrum;
        private ContextMenuStrip ctxSelections;
        private ToolStripMenuItem cmdCheckAll;
        private ToolStripMenuItem cmdUncheckAll;
        private ToolStripMenuItem cmdCheckComplementary;
        private Button cmdNew;
        private FX64_Controls.FX64_RadioButton radLumen;
        public FX64_Controls.FX64_NumericBox txtToleranceValue;
        private Label label5;
        private FX64_Controls.FX64_RadioButton radWatt;
        public FX64_Controls.FX64_NumericBox txtIntensityLumen;
        public FX64_Controls.FX64_NumericBox txtIntensityWatt;
        private Label labRayCount;
        private Label label2;
        private FX64_Controls.FX64_RadioButton radEvenDistribution;
        private FX64_Controls.FX64_RadioButton radRandomUniform;
        private Panel panel1;

        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }


        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        Properties.Settings mySettings = new Properties.Settings();

        // Konstruktor
        //--------------------------------------------------
        public FX64_PointLightSource()
        {
            // The flag is raised before InitializeComponent because the designer's default Checked
            // and Text values already fire the wired change handlers.
            bInitializingValues = true;
            InitializeComponent();
            InitializeLanguage();
            this.SetStyleToControl();
            this.FillSpectrumComboBox();
            // The parameterless form starts with a fresh light source and does not call
            // FillControls, so the controls keep their designer defaults.
            SelectedLightSource = new FX64_LightSourcePoint();
            bInitializingValues = false;
        }

        public FX64_PointLightSource(Inventor.ComponentOccurrence Data) 
        {
            bInitializingValues = true;
            InitializeComponent();
            InitializeLanguage();
            this.SetStyleToControl();
            this.FillSpectrumComboBox();
          
            SelectedLightSource = new FX64_LightSourcePoint(Data);
            // Filling runs while the flag is still set, so the programmatic Value, Checked and
            // SelectedItem changes do not save straight back to Data.
            FillControls(SelectedLightSource);
            bInitializingValues = false;
        }

        /// <summary>
        /// Rebinds an existing panel to another occurrence. It reuses the controls and the spectrum
        /// list already built, and only swaps the source object and refills the controls.
        /// </summary>
        public void SetSource(Inventor.ComponentOccurrence Data)
{
  bInitializingValues = true;
    
          
  SelectedLightSource = new FX64_LightSourcePoint(Data);
  FillControls(SelectedLightSource);
  bInitializingValues = false;
}

        /// <summary>
        /// This function creates a new spectrum file or edits the selected one
        /// </summary>
        /// 
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            // The dialog always opens in New mode and is seeded with the spectrum now selected in
            // the combo box.
            var frm = new frmSpectrumCreator(
            frmSpectrumCreator.DialogMode.New,
            cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum);

            if (frm.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
            {
                // The list is reloaded so that a spectrum saved in the dialog shows up. The new
                // entry is then found by Name, because the dialog's object need not be the same
                // instance as the one in the list.
                this.FillSpectrumComboBox();

                var newSpec = cmbSelectedSpectrum.Items.OfType<OpticData.FX64_Spectrum>()
                    .FirstOrDefault(s => s.Name == frm.CurrentSpectrum.Name);

                if (newSpec != null)
                {
                    // Setting SelectedItem fires SelectedIndexChanged, which syncs the field,
                    // recalculates the intensity and saves unless initialization is running.
                    cmbSelectedSpectrum.SelectedItem = newSpec;
                    SetSpectrum();
                }
            }
        }

        /// <summary>
        /// This function gets or sets the selected spectrum.
        /// </summary>
        /// <returns>Returns selected spectrum</returns>
        /// 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OpticData.FX64_Spectrum SelectedSpectrum
        {
            // The getter defaults lazily to the first list entry when nothing is stored, so it
            // returns null only while the combo box is empty.
            get
            {
                if (_selectedSpectrum == null)
                {
                    if (cmbSelectedSpectrum.Items.Count > 0)
                    {
                        _selectedSpectrum = (OpticData.FX64_Spectrum)cmbSelectedSpectrum.Items[0];
                    }
                }

                return _selectedSpectrum;
            }
            set
            {
                _selectedSpectrum = value;
                try
                {
                    // An instance that is not in the list, such as one loaded with the occurrence,
                    // is matched by Name to the list's own object. With no match the field becomes
                    // null and the getter falls back to item 0.
                    if (cmbSelectedSpectrum.Items.Contains(value))
                    {
                        cmbSelectedSpectrum.SelectedItem = value;
                    }
                    else
                    {
                        _selectedSpectrum = cmbSelectedSpectrum.Items.OfType<OpticData.FX64_Spectrum>().FirstOrDefault(s => s.Name == value.Name);
                        if (_selectedSpectrum != null)
                        {
                            cmbSelectedSpectrum.SelectedItem = _selectedSpectrum;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so a failed assignment leaves the
                    // field as it was last set.
                    FX64_Utility.LogException(ex, nameof(SelectedSpectrum));
                }
            }

        }

        /// <summary>
        /// This function sets the selected spectrum.
        /// </summary>
        /// <returns>Returns void</returns>
        /// 
        private void SetSpectrum()
        {
            // Reads the combo box back into the field. A non-spectrum item or no selection gives
            // null, and the getter then substitutes the first entry.
            _selectedSpectrum = cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum;
        }

        private void FX64_SpectrumSelector_SelectedSpectrumChanged(OpticData.FX64_Spectrum newSpectrum)
        {
        }


        /// <summary>
        /// This function fills the combo box with all available spectrum
        /// </summary>
        /// <returns>Returns void</returns>
        /// 
        public void FillSpectrumComboBox()
        {
            // The list is rebuilt only when the shared spectrum collection exists; otherwise the
            // current items stay.
            if (FX64_Utility.Spectrums != null)
            {
                cmbSelectedSpectrum.Items.Clear();

                foreach (OpticData.FX64_Spectrum SpectrumEntry in FX64_Utility.Spectrums)
                {
                    cmbSelectedSpectrum.Items.Add(SpectrumEntry);
                }

                // Clearing the items drops the selection, so it is restored from SelectedSpectrum.
                // That getter picks item 0 when no spectrum was stored yet.
                if (SelectedSpectrum != null)
                {
                    cmbSelectedSpectrum.SelectedItem = SelectedSpectrum;
                }
                else if (cmbSelectedSpectrum.Items.Count > 0)
                {
                    cmbSelectedSpectrum.SelectedIndex = 0;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                return _controlParameters;
            }
            set
            {
                _controlParameters = value;
            }
        }

        /// <summary>
        /// Changing the spectrum changes the efficacy, so the derived power box is recalculated
        /// before saving.
        /// </summary>
        private void cmbSelectedSpectrum_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!bInitializingValues)
            {
                this.SetSpectrum();
                SetIntensity();
                SaveValues();
            }

        }

        

        public FX64_LightSourcePoint SelectedLightSource 
        { 
            get { return _selectedLightSource; }
            set { _selectedLightSource = value; }
        }
        private FX64_LightSourcePoint _selectedLightSource;

        /// <summary>
        /// The parameter hides the property of the same name, so every read here uses the object
        /// that was passed in.
        /// </summary>
        private void FillControls(FX64_LightSourcePoint SelectedLightSource)
        {
            SelectedSpectrum = SelectedLightSource.LightBeam.InitialSpectrum;
            txtToleranceValue.Value = SelectedLightSource.LightBeam.TotalRays;
            txtIntensityWatt.Value = SelectedLightSource.LightBeam.Intensity;
            // Only watts are stored on the beam, so the lumen box is rebuilt from them and the
            // spectrum efficacy.
            SetIntensity();
            // Any distribution other than Random is shown as Even. The Even radio is disabled in
            // the designer, so it can be checked here but not by the user.
            radRandomUniform.Checked = (SelectedLightSource.Distribution == FX64_LightSourcePoint.PointLightSourceDistribution.Random ? true : false);
            radEvenDistribution.Checked = !radRandomUniform.Checked;
        }

        /// <summary>
        /// Writes spectrum and ray count only; the beam's Intensity is set in
        /// LumenWatt_TextChanged.
        /// </summary>
        private void SaveValues()
        {
            if (!bInitializingValues)
            {
                if (SelectedLightSource != null)
                {
                    SelectedLightSource.LightBeam.InitialSpectrum = SelectedSpectrum;
                    SelectedLightSource.LightBeam.TotalRays = (int)txtToleranceValue.Value;

                    // IgnoreSelectSetEvents is raised around the write so that code reacting to
                    // Inventor selection events can skip the changes made by SaveDataToOccurrence.
                    FX64_Utility.IgnoreSelectSetEvents = true;
                    SelectedLightSource.SaveDataToOccurrence();
                    FX64_Utility.IgnoreSelectSetEvents = false;

                    // Marks the application's light sources as changed after each save.
                    FX64_Utility.LambdaSpectApplication.LightSourcesChanged = true;
                }
            }
        }

        private void chkLightDistribution_CheckedChanged(object sender, EventArgs e)
        {
            SaveValues();
        }

        /// <summary>
        /// Applies the shared foreground colour and the dark or light background to the panel, to
        /// every nested control and to the context menu. Invalidate then forces a repaint.
        /// </summary>
        public void SetStyleToControl()
        {
            Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = foreColor;
            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }

            recursecontrols(this, foreColor, backStyle);

            this.ctxSelections.ForeColor = this.ForeColor;
            this.ctxSelections.BackColor = this.BackColor;
            foreach (ToolStripMenuItem mi in ctxSelections.Items)
            {
                mi.ForeColor = this.ForeColor;
                mi.BackColor = this.BackColor;
            }

            this.Invalidate();
        }

        public FX64_ILightSource LightSource
        {
            get
            {
                return SelectedLightSource;
            }
        }

        /// <summary>
        /// Walks the control tree depth first, so controls inside panel1, such as the distribution
        /// radios, get the same colours as top-level ones.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            foreach (Control ctl in parentControl.Controls)
            {
                ctl.ForeColor = foreColor;
                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                {
                    ctl.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    ctl.BackColor = FX64_Utility.LightBackground;
                }

                if (ctl.Controls != null)
                {
                    recursecontrols(ctl, foreColor, backStyle);
                }
            }
        }

        public void InitializeLanguage()
        {
            // Only the spectrum label is translated, and only for the exact value "Deutsch"; other
            // labels keep their English designer text.
            if (FX64_Utility.Language == "Deutsch")
            {
                label1.Text = "Spektrum";
            }
        }

        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        private void txtToleranceValue_TextChanged(object sender, EventArgs e)
        {
            if(!bInitializingValues)
                SaveValues();
        }

        /// <summary>
        /// Toggling the radio pair fires this twice, once for the radio losing its check and once
        /// for the one gaining it. Only the checked sender swaps which box is editable and
        /// recalculates, but both calls save.
        /// </summary>
        private void LumenWatt_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializingValues)
            {
                if((sender as RadioButton).Checked)
                {
                    txtIntensityWatt.Enabled = radWatt.Checked;
                    txtIntensityLumen.Enabled = !(radWatt.Checked);
                    this.SetIntensity();
                }
                SaveValues();
            }
        }

        /// <summary>
        /// In watt mode lumens = watts × efficacy, so 100 W at efficacy 200 gives 20000. In lumen
        /// mode watts = lumens ÷ efficacy, so 1 lm gives 0.005 W. Text that does not parse leaves
        /// dValue at -1, and the target box is left unchanged.
        /// </summary>
        private void SetIntensity()
        {
            if(SelectedSpectrum != null)
            {
                if (txtIntensityWatt.Enabled)
                {
                    double dValue = -1.0;
                    try
                    {
                        dValue = Convert.ToDouble(txtIntensityWatt.Text);
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex, nameof(SetIntensity));
                        FX64_Utility.Log("Exception in FX64_PointLightSource SetIntensity Watt");
                    }

                    // The test is greater than -1, so zero and negative values down to just above
                    // -1 still pass through.
                    if (dValue > -1.0)
                    {
                        txtIntensityLumen.Text = (dValue * SelectedSpectrum.LuminousEfficacy).ToString();
                    }
                }
                else
                {
                    double dValue = -1.0;
                    try
                    {
                        dValue = Convert.ToDouble(txtIntensityLumen.Text);
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex, nameof(SetIntensity));
                        FX64_Utility.Log("Exception in FX64_PointLightSource SetIntensity Lumen");
                    }

                    if (dValue > -1.0)
                    {
                        txtIntensityWatt.Text = (dValue / SelectedSpectrum.LuminousEfficacy).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Only edits in the enabled box drive a conversion. When SetIntensity writes into the
        /// disabled box, its TextChanged does nothing here, so the two boxes never update each
        /// other in a loop.
        /// </summary>
        private void LumenWatt_TextChanged(object sender, System.EventArgs e)
        {
            if (!bInitializingValues)
            {
                if (sender == txtIntensityWatt && txtIntensityWatt.Enabled)
                {
                    this.SetIntensity();
                    SaveValues();
                }
                else if (sender == txtIntensityLumen && txtIntensityLumen.Enabled)
                {
                    this.SetIntensity();
                    SaveValues();
                }
            }

            // Runs even during initialization and no matter which box changed, so the beam's
            // Intensity always follows the watt box.
            if (SelectedLightSource != null && SelectedLightSource.LightBeam != null)
            {
                SelectedLightSource.LightBeam.Intensity = txtIntensityWatt.Value;
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs the handler once as if the watt box had changed, so the lumen box and the beam
            // intensity match the loaded watt value when the panel first appears.
            LumenWatt_TextChanged(txtIntensityWatt, null);
        }

        public void ResetToDefault()
        {

        }

        private void RandomEven_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializingValues)
            {
                // Of the two events a toggle raises, only the newly checked radio saves.
                if ((sender as RadioButton).Checked)
                {
                    SaveValues();
                }    
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with their defaults: 1000 rays, 100 W, 1 lm, watt input with the
        /// lumen box disabled, and Random distribution with Even disabled. It also wires the change
        /// handlers that the flag guards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.label1 = new Label();
            this.cmbSelectedSpectrum = new ComboBox();
            this.ctxSelections = new ContextMenuStrip(this.components);
            this.cmdCheckAll = new ToolStripMenuItem();
            this.cmdUncheckAll = new ToolStripMenuItem();
            this.cmdCheckComplementary = new ToolStripMenuItem();
            this.cmdNew = new Button();
            this.label5 = new Label();
            this.labRayCount = new Label();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.radRandomUniform = new FX64_Controls.FX64_RadioButton();
            this.radEvenDistribution = new FX64_Controls.FX64_RadioButton();
            this.radLumen = new FX64_Controls.FX64_RadioButton();
            this.txtToleranceValue = new FX64_Controls.FX64_NumericBox();
            this.radWatt = new FX64_Controls.FX64_RadioButton();
            this.txtIntensityLumen = new FX64_Controls.FX64_NumericBox();
            this.txtIntensityWatt = new FX64_Controls.FX64_NumericBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = SystemColors.ButtonHighlight;
            this.label1.ImeMode = ImeMode.NoControl;
            this.label1.Location = new Point(6, 141);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 17);
            this.label1.TabIndex = 210;
            this.label1.Text = "Spectrum";
            // 
            // cmbSelectedSpectrum
            // 
            this.cmbSelectedSpectrum.BackColor = Color.FromArgb(53, 56, 57);
            this.cmbSelectedSpectrum.DropDownHeight = 200;
            this.cmbSelectedSpectrum.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSelectedSpectrum.FlatStyle = FlatStyle.Flat;
            this.cmbSelectedSpectrum.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbSelectedSpectrum.ForeColor = SystemColors.ButtonHighlight;
            this.cmbSelectedSpectrum.FormattingEnabled = true;
            this.cmbSelectedSpectrum.IntegralHeight = false;
            this.cmbSelectedSpectrum.Location = new Point(115, 136);
            this.cmbSelectedSpectrum.Margin = new Padding(3, 12, 3, 3);
            this.cmbSelectedSpectrum.MaxDropDownItems = 30;
            this.cmbSelectedSpectrum.Name = "cmbSelectedSpectrum";
            this.cmbSelectedSpectrum.Size = new Size(167, 21);
            this.cmbSelectedSpectrum.TabIndex = 209;
            this.cmbSelectedSpectrum.SelectedIndexChanged += new EventHandler(this.cmbSelectedSpectrum_SelectedIndexChanged);
            // 
            // ctxSelections
            // 
            this.ctxSelections.Name = "ctxSelections";
            this.ctxSelections.Size = new Size(61, 4);
            // 
            // cmdCheckAll
            // 
            this.cmdCheckAll.Name = "cmdCheckAll";
            this.cmdCheckAll.Size = new Size(32, 19);
            // 
            // cmdUncheckAll
            // 
            this.cmdUncheckAll.Name = "cmdUncheckAll";
            this.cmdUncheckAll.Size = new Size(32, 19);
            // 
            // cmdCheckComplementary
            // 
            this.cmdCheckComplementary.Name = "cmdCheckComplementary";
            this.cmdCheckComplementary.Size = new Size(32, 19);
            // 
            // cmdNew
            // 
            this.cmdNew.FlatAppearance.BorderColor = SystemColors.Control;
            this.cmdNew.FlatStyle = FlatStyle.System;
            this.cmdNew.ForeColor = SystemColors.ButtonHighlight;
            this.cmdNew.ImeMode = ImeMode.NoControl;
            this.cmdNew.Location = new Point(288, 134);
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Size = new Size(24, 24);
            this.cmdNew.TabIndex = 229;
            this.cmdNew.Text = "...";
            this.cmdNew.UseVisualStyleBackColor = true;
            this.cmdNew.Click += new EventHandler(this.cmdEdit_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = SystemColors.ButtonHighlight;
            this.label5.ImeMode = ImeMode.NoControl;
            this.label5.Location = new Point(9, 108);
            this.label5.Name = "label5";
            this.label5.Size = new Size(37, 18);
            this.label5.TabIndex = 236;
            this.label5.Text = "Power:";
            this.label5.UseCompatibleTextRendering = true;
            // 
            // labRayCount
            // 
            this.labRayCount.AutoSize = true;
            this.labRayCount.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labRayCount.ForeColor = SystemColors.ButtonHighlight;
            this.labRayCount.ImeMode = ImeMode.NoControl;
            this.labRayCount.Location = new Point(9, 21);
            this.labRayCount.Name = "labRayCount";
            this.labRayCount.Size = new Size(78, 18);
            this.labRayCount.TabIndex = 232;
            this.labRayCount.Text = "Number of Rays";
            this.labRayCount.UseCompatibleTextRendering = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = SystemColors.ButtonHighlight;
            this.label2.ImeMode = ImeMode.NoControl;
            this.label2.Location = new Point(9, 50);
            this.label2.Name = "label2";
            this.label2.Size = new Size(78, 18);
            this.label2.TabIndex = 237;
            this.label2.Text = "Ray Distribution";
            this.label2.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radRandomUniform);
            this.panel1.Controls.Add(this.radEvenDistribution);
            this.panel1.Location = new Point(115, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(94, 45);
            this.panel1.TabIndex = 240;
            // 
            // radRandomUniform
            // 
            this.radRandomUniform.AutoSize = true;
            this.radRandomUniform.Checked = true;
            this.radRandomUniform.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radRandomUniform.ForeColor = SystemColors.ButtonHighlight;
            this.radRandomUniform.ImeMode = ImeMode.NoControl;
            this.radRandomUniform.Location = new Point(3, 2);
            this.radRandomUniform.Name = "radRandomUniform";
            this.radRandomUniform.Size = new Size(64, 17);
            this.radRandomUniform.TabIndex = 238;
            this.radRandomUniform.TabStop = true;
            this.radRandomUniform.Text = "Random";
            this.radRandomUniform.TextAlign = ContentAlignment.MiddleRight;
            this.radRandomUniform.UseVisualStyleBackColor = true;
            this.radRandomUniform.CheckedChanged += new EventHandler(this.RandomEven_CheckedChanged);
            // 
            // radEvenDistribution
            // 
            this.radEvenDistribution.AutoSize = true;
            this.radEvenDistribution.Enabled = false;
            this.radEvenDistribution.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radEvenDistribution.ForeColor = SystemColors.ButtonHighlight;
            this.radEvenDistribution.ImeMode = ImeMode.NoControl;
            this.radEvenDistribution.Location = new Point(3, 25);
            this.radEvenDistribution.Name = "radEvenDistribution";
            this.radEvenDistribution.Size = new Size(47, 17);
            this.radEvenDistribution.TabIndex = 239;
            this.radEvenDistribution.Text = "Even";
            this.radEvenDistribution.UseVisualStyleBackColor = true;
            this.radEvenDistribution.CheckedChanged += new EventHandler(this.RandomEven_CheckedChanged);
            // 
            // radLumen
            // 
            this.radLumen.AutoSize = true;
            this.radLumen.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radLumen.ForeColor = SystemColors.ButtonHighlight;
            this.radLumen.ImeMode = ImeMode.NoControl;
            this.radLumen.Location = new Point(261, 108);
            this.radLumen.Name = "radLumen";
            this.radLumen.Size = new Size(57, 17);
            this.radLumen.TabIndex = 235;
            this.radLumen.Text = "Lumen";
            this.radLumen.UseVisualStyleBackColor = true;
            this.radLumen.CheckedChanged += new EventHandler(this.LumenWatt_CheckedChanged);
            // 
            // txtToleranceValue
            // 
            this.txtToleranceValue.BackColor = Color.FromArgb(53, 56, 57);
            this.txtToleranceValue.BorderStyle = BorderStyle.FixedSingle;
            this.txtToleranceValue.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtToleranceValue.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtToleranceValue.IsInteger = true;
            this.txtToleranceValue.Location = new Point(115, 18);
            this.txtToleranceValue.MaxValue = 1000D;
            this.txtToleranceValue.MinValue = 0D;
            this.txtToleranceValue.Name = "txtToleranceValue";
            this.txtToleranceValue.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtToleranceValue.Precision = 12;
            this.txtToleranceValue.Size = new Size(40, 21);
            this.txtToleranceValue.StaticColor = false;
            this.txtToleranceValue.TabIndex = 230;
            this.txtToleranceValue.Text = "1000";
            this.txtToleranceValue.TextAlign = HorizontalAlignment.Center;
            this.txtToleranceValue.UseMinMaxValue = false;
            this.txtToleranceValue.Value = 1000D;
            this.txtToleranceValue.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtToleranceValue.TextChanged += new EventHandler(this.txtToleranceValue_TextChanged);
            // 
            // radWatt
            // 
            this.radWatt.AutoSize = true;
            this.radWatt.Checked = true;
            this.radWatt.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.radWatt.ForeColor = SystemColors.ButtonHighlight;
            this.radWatt.ImeMode = ImeMode.NoControl;
            this.radWatt.Location = new Point(161, 108);
            this.radWatt.Name = "radWatt";
            this.radWatt.Size = new Size(48, 17);
            this.radWatt.TabIndex = 234;
            this.radWatt.TabStop = true;
            this.radWatt.Text = "Watt";
            this.radWatt.TextAlign = ContentAlignment.MiddleRight;
            this.radWatt.UseVisualStyleBackColor = true;
            this.radWatt.CheckedChanged += new EventHandler(this.LumenWatt_CheckedChanged);
            // 
            // txtIntensityLumen
            // 
            this.txtIntensityLumen.BackColor = Color.FromArgb(53, 56, 57);
            this.txtIntensityLumen.BorderStyle = BorderStyle.FixedSingle;
            this.txtIntensityLumen.Enabled = false;
            this.txtIntensityLumen.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtIntensityLumen.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtIntensityLumen.IsInteger = false;
            this.txtIntensityLumen.Location = new Point(215, 106);
            this.txtIntensityLumen.MaxValue = 1000D;
            this.txtIntensityLumen.MinValue = 0D;
            this.txtIntensityLumen.Name = "txtIntensityLumen";
            this.txtIntensityLumen.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtIntensityLumen.Precision = 12;
            this.txtIntensityLumen.Size = new Size(40, 21);
            this.txtIntensityLumen.StaticColor = false;
            this.txtIntensityLumen.TabIndex = 233;
            this.txtIntensityLumen.Text = "1";
            this.txtIntensityLumen.TextAlign = HorizontalAlignment.Center;
            this.txtIntensityLumen.UseMinMaxValue = false;
            this.txtIntensityLumen.Value = 1D;
            this.txtIntensityLumen.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtIntensityLumen.TextChanged += new EventHandler(this.LumenWatt_TextChanged);
            // 
            // txtIntensityWatt
            // 
            this.txtIntensityWatt.BackColor = Color.FromArgb(53, 56, 57);
            this.txtIntensityWatt.BorderStyle = BorderStyle.FixedSingle;
            this.txtIntensityWatt.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtIntensityWatt.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtIntensityWatt.IsInteger = false;
            this.txtIntensityWatt.Location = new Point(115, 106);
            this.txtIntensityWatt.MaxValue = 1000D;
            this.txtIntensityWatt.MinValue = 0D;
            this.txtIntensityWatt.Name = "txtIntensityWatt";
            this.txtIntensityWatt.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtIntensityWatt.Precision = 12;
            this.txtIntensityWatt.Size = new Size(40, 21);
            this.txtIntensityWatt.StaticColor = false;
            this.txtIntensityWatt.TabIndex = 231;
            this.txtIntensityWatt.Text = "100";
            this.txtIntensityWatt.TextAlign = HorizontalAlignment.Center;
            this.txtIntensityWatt.UseMinMaxValue = false;
            this.txtIntensityWatt.Value = 100D;
            this.txtIntensityWatt.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtIntensityWatt.TextChanged += new EventHandler(this.LumenWatt_TextChanged);
            // 
            // FX64_PointLightSource
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(53, 56, 57);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.radLumen);
            this.Controls.Add(this.txtToleranceValue);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.radWatt);
            this.Controls.Add(this.txtIntensityLumen);
            this.Controls.Add(this.txtIntensityWatt);
            this.Controls.Add(this.labRayCount);
            this.Controls.Add(this.cmdNew);
            this.Controls.Add(this.cmbSelectedSpectrum);
            this.Controls.Add(this.label1);
            this.MinimumSize = new Size(396, 220);
            this.Name = "FX64_PointLightSource";
            this.Size = new Size(396, 220);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
