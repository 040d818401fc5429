/*
 * Shows and edits one integer scattering weight that is stored as the "ScatteringWeight" attribute
 * on an Inventor face proxy. The constructor keeps the face in InventorObject and loads it through
 * DisplayDataInControl. That method fills the slider and the two percentage labels. The slider's
 * Scroll handler recomputes the labels and writes the value back through SaveValues. The
 * bInitializingValues flag is shared by the loader and the change handlers, so that loading values
 * does not trigger a save. The window location is kept between sessions through AppSettings.
 */
using ralneDex.FX64_Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.Controls
{
    public class frmOpticScattering : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings, FX64_IInventorObjectReference
    {
        /// <summary>
        /// Set to true only while DisplayDataInControl runs, so the change handlers skip SaveValues
        /// instead of writing values that are still being loaded.
        /// </summary>
        private bool bInitializingValues;
        private System.ComponentModel.IContainer components = null;
        private ralneDex.FX64_Controls.FX64_Slider sliScatteringWeight;
        private ToolTip ttOpticalAttributes;
        private System.Windows.Forms.Label lblScatteringLambertian;
        private System.Windows.Forms.Label lblScatteringLambertianPercent;
        private System.Windows.Forms.Label lblScatteringSpecularPercent;
        private System.Windows.Forms.Label lblScatteringSpecular;
        private System.Windows.Forms.Label lblNumberOfFrames;
        /// <summary>
        /// The face this form edits; SaveValues and the refresh steps cast it back to FaceProxy.
        /// </summary>
        public object InventorObject { get; set; }


        public frmOpticScattering(Inventor.FaceProxy Data)
        {
            InitializeComponent();

            // This runs after InitializeComponent, so it overrides the designer's opacity and the
            // form starts fully transparent.
            this.Opacity = 0;

            InventorObject = Data;

            DisplayDataInControl(Data);
        }


        /// <summary>
        /// The slider takes the stored integer weight, and the labels split 100 between two parts:
        /// a weight of 30 shows Lambertian 70% and specular 30%.
        /// </summary>
        private void DisplayDataInControl(Inventor.FaceProxy Data)
        {
            bInitializingValues = true;

            Inventor.AttributeSet CustomPropertySet = Data.AttributeSets["FX64_Optic_Attributes"];

            sliScatteringWeight.Value = Data.GetAttribute<int>("ScatteringWeight");

            lblScatteringLambertianPercent.Text = (100 - sliScatteringWeight.Value).ToString() + "%";
            lblScatteringSpecularPercent.Text = sliScatteringWeight.Value.ToString() + "%";

            bInitializingValues = false;
        }


        private void SaveValues()
        {
            bool bIgnoreSelectSetEvents = FX64_Utility.IgnoreSelectSetEvents;

            // With no face attached there is nothing to write, so the call does nothing.
            if (InventorObject != null)
            {
                Inventor.FaceProxy F = InventorObject as Inventor.FaceProxy;

                // Stored as an integer-typed attribute, which is the same type
                // DisplayDataInControl reads back with GetAttribute<int>.
                F.SetAttribute("ScatteringWeight", sliScatteringWeight.Value, Inventor.ValueTypeEnum.kIntegerType);
            }
        }
        #pragma warning disable CS0618 // Selection filter is obsolete

        [Obsolete]
        private void cmdClearScatterTarget_Click(object sender, EventArgs e)
        {
            object oSelectedEntity = null;

            // Inventor's SelectSet is indexed from 1, so [1] is the first selected entity; it is
            // remembered before saving so it can be restored afterwards.
            if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
            {
                oSelectedEntity = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
            }

            SaveValues();

            try
            {
                if (oSelectedEntity != null)
                {
                    // Clearing first and then selecting the remembered entity leaves exactly that
                    // entity selected.
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(oSelectedEntity);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }

            try
            {
                Inventor.FaceProxy F = InventorObject as Inventor.FaceProxy;

                // Reloading from the face makes the controls show the stored value after the save.
                DisplayDataInControl(F);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);

            }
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

        #region FX64_IFormWithSettings

        public void SaveSettings()
        {
            AppSettings Settings = new AppSettings();

            Settings.Settings.frmOpticScattering = this.Location;

            Settings.Save();
        }


        public void LoadSettings()
        {
            AppSettings Settings = new AppSettings();

            // The saved location goes through ValidateLocation before it is applied to the form.
            this.Location = AppSettings.ValidateLocation(Settings.Settings.frmOpticScattering);
        }
        #endregion

        private void cmdNew_MouseDown(object sender, MouseEventArgs e)
        {
            // The user picks an assembly leaf occurrence; afterwards the form saves and reloads
            // from the face, as the clear handler does.
            FX64_InventorObjectSelection objSelection = new FX64_InventorObjectSelection();

            Inventor.ComponentOccurrence SelectedComponent = objSelection.SelectInventorEntity<Inventor.ComponentOccurrence>(Inventor.SelectionFilterEnum.kAssemblyLeafOccurrenceFilter, FX64_InventorObjectSelection.EdgeEnum.Any);

            if (SelectedComponent != null) {var def = SelectedComponent.Definition as Inventor.PartComponentDefinition; }
        
            SaveValues();

            try
            {
                Inventor.FaceProxy F = InventorObject as Inventor.FaceProxy;

                DisplayDataInControl(F);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }

        }


        private void sliScatteringAngle_Scroll(object sender, ScrollEventArgs e)
        {
            // The same split as in DisplayDataInControl, kept in step with the slider while it is
            // dragged.
            lblScatteringLambertianPercent.Text = (100 - sliScatteringWeight.Value).ToString() + "%";
            lblScatteringSpecularPercent.Text = (sliScatteringWeight.Value).ToString() + "%";

            // Unlike the other handlers, this one does not check bInitializingValues before
            // saving.
            SaveValues();
        }
        #pragma warning restore CS0618 // Selection filter is obsolete
        public void InitializeLanguage()
        {
            // Only "Deutsch" replaces the texts; any other language keeps the texts that
            // InitializeComponent applied from resources.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.Text = ("LambdaSpect Streuung");

                lblScatteringLambertian.Text = ("Lambert");
                lblScatteringSpecular.Text = ("Spiegelnd");
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components in the container are released only on an explicit dispose, not when the
            // object is finalized.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.Controls.Add(this.lblScatteringSpecularPercent);
            this.Controls.Add(this.lblScatteringSpecular);
            this.Controls.Add(this.lblScatteringLambertianPercent);
            this.Controls.Add(this.lblScatteringLambertian);
            this.Controls.Add(this.lblNumberOfFrames);
            this.Controls.Add(this.sliScatteringWeight);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmOpticScattering";
            this.Opacity = 0.9999999999999999D;

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
