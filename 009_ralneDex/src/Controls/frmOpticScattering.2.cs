/*
 * Shows and edits the scattering weight stored as an attribute on an Inventor face proxy. The
 * constructor builds the controls, keeps the face as InventorObject and loads its ScatteringWeight
 * into the slider. Slider scrolls and the other handlers write the value back through SaveValues.
 * A flag raised while DisplayDataInControl fills the controls keeps the guarded change handlers
 * from writing during that time. The dialog position is kept through AppSettings, and
 * InitializeLanguage swaps some texts when the language is German.
 */
namespace ralneDex.Controls
{
    using System;
    using System.Windows.Forms;
    using ralneDex.FX64_Controls;
    using Inventor;
    using static System.Drawing.Color;
    using static System.Drawing.SystemColors;
    using System.ComponentModel;
    using static System.Math;
    using static System.Windows.Forms.CheckBox;
    
    public partial class frmOpticScattering
           : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings, FX64_IInventorObjectReference
    {
        /// <summary>
        /// Selection filter passed to the entity picker in cmdNew_MouseDown.
        /// </summary>
        private const SelectionFilterEnum EntitySelectionFilter = (SelectionFilterEnum)16643;

        /// <summary>
        /// True only while DisplayDataInControl is writing into the controls, so the guarded
        /// handlers skip SaveValues.
        /// </summary>
        private bool bInitializingValues;
        private new IContainer components = null;
    
        public frmOpticScattering(FaceProxy Data)
        {
            InitializeComponent();

            // Set after InitializeComponent, which assigns a near-1 opacity, so the form starts
            // fully transparent; nothing in this class raises it again.
            Opacity = 0;

            InventorObject = Data;
            DisplayDataInControl(Data);
        }

        /// <summary>
        /// Remember dialog settings.
        /// </summary>
        public void SaveSettings()
        {
            // Only the window location is stored; the new AppSettings instance carries just that
            // value when saved.
            AppSettings _set = new AppSettings() { Settings = { frmOpticScattering = this.Location } };
            _set.Save();
        }

        /// <summary>
        /// Restore dialog settings.
        /// </summary>
        public void LoadSettings()
        {
            AppSettings _set = new AppSettings();
            // The stored location goes through AppSettings.ValidateLocation before it is applied.
            this.Location = AppSettings.ValidateLocation(_set.Settings.frmOpticScattering);
        }

        #region Internal methods
        /// <summary>
        /// Reads ScatteringWeight from the face into the slider and derives both percentage labels
        /// from it.
        /// </summary>
        private void DisplayDataInControl(FaceProxy Data)
        {
            bInitializingValues = true;

            // Relevant AttributeSet
            AttributeSet oAttrSet = Data.AttributeSets["FX64_Optic_Attributes"];

            // Display values as defined in the AttributeSet

            // Scattering
            sliScatteringWeight.Value = Data.GetAttribute<int>("ScatteringWeight");
            // The two labels always sum to 100: a weight of 30 shows 70% Lambertian and 30%
            // specular.
            lblScatteringLambertianPercent.Text = (100 - sliScatteringWeight.Value).ToString() + "%";
            lblScatteringSpecularPercent.Text = sliScatteringWeight.Value.ToString() + "%";


            bInitializingValues = false;
        }

        /// <summary>
        /// Writes the slider value back to the face as the integer attribute ScatteringWeight; does
        /// nothing when no object is referenced.
        /// </summary>
        private void SaveValues()
        {
            bool isEventEnabled = FX64_Utility.IgnoreSelectSetEvents;

            if (InventorObject != null)
            {
                FaceProxy oData = (InventorObject as FaceProxy);

                oData.SetAttribute("ScatteringWeight", sliScatteringWeight.Value, ValueTypeEnum.kIntegerType);
            }
        }
        #endregion

        #region Event handling
        [Obsolete]
        private void cmdClearScatterTarget_Click(object sender, EventArgs e)
        {
            object _target = null;
            // Inventor's SelectSet is 1-based, so index 1 is the first selected item.
            if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
            {
                _target = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
            }

            // Store current values
            SaveValues();

            try
            {
                if (_target != null)
                {
                    // Clears the selection and selects the captured item again, after the values
                    // were stored; any failure here is swallowed.
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(_target);
                }
            }
            catch { }

            // Refreshes the controls from the face; errors are swallowed so the dialog stays open.
            try { DisplayDataInControl(((InventorObject as FaceProxy))); }
            catch { }
        }

        [Obsolete]
        private void radRandom_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializingValues) { SaveValues(); }
        }

        [Obsolete]
        private void txtScatteringRays_TextChanged(object sender, EventArgs e)
        {
            if (!bInitializingValues) { SaveValues(); }
        }

        [Obsolete]
        private void txtScatteredReflection_TextChanged(object sender, EventArgs e)
        {
            if (!bInitializingValues) { SaveValues(); }
        }

        [Obsolete]
        private void chkTraceInverted_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializingValues) { SaveValues(); }
        }

        private void cmdNew_MouseDown(object sender, MouseEventArgs e)
        {
            FX64_InventorObjectSelection oObjectSelection = new FX64_InventorObjectSelection();

            // Asks the user to pick a component occurrence with the filter above; null means
            // nothing was picked.
            ComponentOccurrence _compOcc
                = oObjectSelection.SelectInventorEntity<ComponentOccurrence>(EntitySelectionFilter,
                                                                             FX64_InventorObjectSelection.EdgeEnum.Any);

            if (_compOcc != null && _compOcc.Definition is PartComponentDefinition)
            {
            }

            // Store current values
            SaveValues();

            try { DisplayDataInControl(((InventorObject as FaceProxy))); }
            catch { }

        }

        /// <summary>
        /// Updates both percentage labels the same way as DisplayDataInControl and then stores the
        /// weight; unlike the other handlers it does not check bInitializingValues.
        /// </summary>
        private void sliScatteringAngle_Scroll(object sender, ScrollEventArgs e)
        {
            lblScatteringLambertianPercent.Text = (100 - sliScatteringWeight.Value).ToString() + "%";
            lblScatteringSpecularPercent.Text = sliScatteringWeight.Value.ToString() + "%";
            SaveValues();
        }
        #endregion

        /// <summary>
        /// Take language or globalization settings into account.
        /// </summary>
        public void InitializeLanguage()
        {
            // Only the exact string "Deutsch" switches texts; for any other value the resource
            // texts stay.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.Text = "FenvoZa Streuung";

                lblScatteringLambertian.Text = "Lambert";
                lblScatteringSpecular.Text = "Spiegelnd";
            }
        }
        /// <summary>
        /// Releases the designer container; the field hides the base class member of the same name,
        /// so this form's own container is the one disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    partial class frmOpticScattering 
    {
        #region Methods
        /// <summary>
        ///     Initialisiert die Komponente.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOpticScattering));
            this.ttOpticalAttributes = new System.Windows.Forms.ToolTip(this.components);
            this.lblNumberOfFrames = new System.Windows.Forms.Label();
            this.sliScatteringWeight = new ralneDex.FX64_Controls.FX64_Slider();
            this.lblScatteringLambertian = new System.Windows.Forms.Label();
            this.lblScatteringLambertianPercent = new System.Windows.Forms.Label();
            this.lblScatteringSpecularPercent = new System.Windows.Forms.Label();
            this.lblScatteringSpecular = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ttOpticalAttributes
            // 
            this.ttOpticalAttributes.ForeColor = System.Drawing.SystemColors.Control;
            // 
            // lblNumberOfFrames
            // 
            resources.ApplyResources(this.lblNumberOfFrames, "lblNumberOfFrames");
            this.lblNumberOfFrames.ForeColor = System.Drawing.SystemColors.Control;
            this.lblNumberOfFrames.Name = "lblNumberOfFrames";
            this.lblNumberOfFrames.UseCompatibleTextRendering = true;
            // 
            // sliScatteringWeight
            // 
            this.sliScatteringWeight.BackColor = System.Drawing.Color.Transparent;
            this.sliScatteringWeight.BarInnerColor = System.Drawing.Color.Silver;
            this.sliScatteringWeight.BarOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(57)))), ((int)(((byte)(58)))));
            this.sliScatteringWeight.BarPenColor = System.Drawing.Color.Transparent;
            this.sliScatteringWeight.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliScatteringWeight.DrawFocusRectangle = false;
            this.sliScatteringWeight.ElapsedInnerColor = System.Drawing.Color.Lime;
            this.sliScatteringWeight.ElapsedOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.sliScatteringWeight.ForeColor = System.Drawing.Color.Transparent;
            this.sliScatteringWeight.LargeChange = ((uint)(1u));
            resources.ApplyResources(this.sliScatteringWeight, "sliScatteringWeight");
            this.sliScatteringWeight.MouseEffects = false;
            this.sliScatteringWeight.Name = "sliScatteringWeight";
            this.sliScatteringWeight.SmallChange = ((uint)(1u));
            this.sliScatteringWeight.ThumbRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliScatteringWeight.Value = 1;
            this.sliScatteringWeight.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sliScatteringAngle_Scroll);
            // 
            // lblScatteringLambertian
            // 
            resources.ApplyResources(this.lblScatteringLambertian, "lblScatteringLambertian");
            this.lblScatteringLambertian.ForeColor = System.Drawing.SystemColors.Control;
            this.lblScatteringLambertian.Name = "lblScatteringLambertian";
            this.lblScatteringLambertian.UseCompatibleTextRendering = true;
            // 
            // lblScatteringLambertianPercent
            // 
            resources.ApplyResources(this.lblScatteringLambertianPercent, "lblScatteringLambertianPercent");
            this.lblScatteringLambertianPercent.ForeColor = System.Drawing.SystemColors.Control;
            this.lblScatteringLambertianPercent.Name = "lblScatteringLambertianPercent";
            this.lblScatteringLambertianPercent.UseCompatibleTextRendering = true;
            // 
            // lblScatteringSpecularPercent
            // 
            resources.ApplyResources(this.lblScatteringSpecularPercent, "lblScatteringSpecularPercent");
            this.lblScatteringSpecularPercent.ForeColor = System.Drawing.SystemColors.Control;
            this.lblScatteringSpecularPercent.Name = "lblScatteringSpecularPercent";
            this.lblScatteringSpecularPercent.UseCompatibleTextRendering = true;
            // 
            // lblScatteringSpecular
            // 
            resources.ApplyResources(this.lblScatteringSpecular, "lblScatteringSpecular");
            this.lblScatteringSpecular.ForeColor = System.Drawing.SystemColors.Control;
            this.lblScatteringSpecular.Name = "lblScatteringSpecular";
            this.lblScatteringSpecular.UseCompatibleTextRendering = true;
            // 
            // frmOpticScattering
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblScatteringSpecularPercent);
            this.Controls.Add(this.lblScatteringSpecular);
            this.Controls.Add(this.lblScatteringLambertianPercent);
            this.Controls.Add(this.lblScatteringLambertian);
            this.Controls.Add(this.lblNumberOfFrames);
            this.Controls.Add(this.sliScatteringWeight);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmOpticScattering";
            this.Opacity = 0.99999999999999989D;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Attributes
        private System.Windows.Forms.ToolTip ttOpticalAttributes;
        private System.Windows.Forms.Label lblNumberOfFrames;
        /// <summary>
        /// Holds the scattering weight; the percentage labels show its value and 100 minus it.
        /// </summary>
        private ralneDex.FX64_Controls.FX64_Slider sliScatteringWeight;
        private System.Windows.Forms.Label lblScatteringLambertian;
        private System.Windows.Forms.Label lblScatteringLambertianPercent;
        private System.Windows.Forms.Label lblScatteringSpecularPercent;
        private System.Windows.Forms.Label lblScatteringSpecular;
        #endregion
    }

    partial class frmOpticScattering
    {
        #region IInventorObjectReference Members
        /// <summary>
        /// The referenced Inventor object; the constructor stores the face here, and SaveValues and
        /// the refreshes read it as a FaceProxy.
        /// </summary>
        public object InventorObject
        {
            get => _inventorObject;
            set => _inventorObject = value;
        }

        private object _inventorObject;
        #endregion
    }
}
