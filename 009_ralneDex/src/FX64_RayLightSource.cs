/*
 * Lets the user pick a .ray file for a ray light source and holds an FX64_LightSourceRay built
 * from an Inventor component occurrence. Assigning Occurrence rebuilds that light source. If the
 * occurrence stores a ray file path attribute, the path is shown in the read-only path box. The
 * browse button changes only that box's text. Colors follow the app's style across all nested
 * controls, and German labels replace the English designer text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.Classes;
using ralneDex.Classes.Interfaces;

// ReSharper disable InconsistentNaming

namespace ralneDex
{
    public class FX64_RayLightSource : UserControl, FX64_IControlParameters, FX64_IPresentationStyle,
        FX64_ILightSourceControl, FX64_ILocalizable
    {
        // ---
        // Properties
        // ---

        public bool bSettingValues { get; set; } = false;

        Inventor.ComponentOccurrence _occurrence;
        FX64_LightSourceRay _lightSource = null;

        // parameters
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        // controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button cmdRayFile;
        public System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox txtRayFilePath;

        internal FX64_LightSourceRay LightSourceRay
        {
            get { return _lightSource; }
            set { _lightSource = value; }
        }

        public Inventor.ComponentOccurrence Occurrence
        {
            get { return _occurrence; }
            set
            {
                // A null occurrence is stored but leaves the previous LightSourceRay and path text
                // in place.
                _occurrence = value;
                if (_occurrence != null)
                {
                    // A new light source is built on every non-null assignment, replacing the
                    // earlier one.
                    LightSourceRay = new FX64_LightSourceRay();
                    LightSourceRay.InitializeFromOccurrence(value);

                    // Both the attribute set and the attribute are checked first, so an occurrence
                    // without a stored path keeps the current text.
                    if (_occurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && _occurrence.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["Ray_FilePath"])
                        txtRayFilePath.Text = _occurrence.AttributeSets["FX64_Optic_Attributes"]["Ray_FilePath"].Value.ToString();
                }
            }
        }

        // ---
        // Init
        // ---
        public FX64_RayLightSource()
        {
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();
        }

        /// <summary>
        /// Builds only the light source from Data. InitializeComponent is not called, so in an
        /// instance made this way the path box, label and button stay null.
        /// </summary>
        public FX64_RayLightSource(Inventor.ComponentOccurrence Data)
        {
            LightSourceRay = new FX64_LightSourceRay();
            LightSourceRay.InitializeFromOccurrence(Data);
        }

        // ---
        //  Properties
        // ---

        #region Properties

        public List<FX64_Parameter> ControlParameters
        {
            get { return _controlParameters; }
            set { _controlParameters = value; }
        }

        // should not be used!
        FX64_ILightSource FX64_ILightSourceControl.LightSource
        {
            get { return LightSourceRay; }
        }

        #endregion

        // --- 
        //  Methods
        // --- 

        #region Methods

        public void SetStyleToControl()
        {
            var foreColor = FX64_Utility.ForeColor;
            var backStyle = FX64_Utility.BackColorStyle;

            ForeColor = foreColor;
            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                BackColor = FX64_Utility.DarkBackground;
            else
                BackColor = FX64_Utility.LightBackground;

            // Recursion also reaches controls nested inside containers.
            recursecontrols(this, foreColor, backStyle);
            Invalidate();
        }

        /// <summary>
        /// Gives each descendant the fore color and the dark or light background, visiting depth
        /// first.
        /// </summary>
        private void recursecontrols(Control parentControl, System.Drawing.Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            foreach (Control cont in parentControl.Controls)
            {
                cont.ForeColor = foreColor;
                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                    cont.BackColor = FX64_Utility.DarkBackground;
                else
                    cont.BackColor = FX64_Utility.LightBackground;

                if (cont.Controls != null)
                    recursecontrols(cont, foreColor, backStyle);
            }
        }

        #endregion

        // --- 
        //  Event Methods
        // --- 

        #region Event Methods

        // on button click (Dialog)
        private void cmdRayFile_Click(object sender, EventArgs e)
        {
            var fileDialog = new OpenFileDialog();
            // Opens in the RayFiles folder under the app's system folder and lists only .ray
            // files.
            fileDialog.InitialDirectory = System.IO.Path.Combine(FX64_Utility.SystemFolder, "RayFiles");
            fileDialog.Filter = "Ray|*.ray";

            // Shown modally with the Inventor main frame as owner.
            var result = fileDialog.ShowDialog(FX64_Utility.InvMainFrame);

            // Cancel leaves the path unchanged. OK only writes the text box; no attribute is
            // written and no ParamsChangedEventHandler is raised here.
            if (result == DialogResult.OK)
            {
                txtRayFilePath.Text = fileDialog.FileName;
            }
        }

        #endregion

        public void InitializeLanguage()
        {
            // Only German is handled, and other languages keep the English designer text. In
            // German the path box is reset to its placeholder, replacing any path already shown.
            if (FX64_Utility.Language == "Deutsch")
            {
                label5.Text = "Strahlendatei:";
                txtRayFilePath.Text = "Keine Datei ausgewählt";
            }
        }

        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        /// <summary>
        /// Nothing to restore; the selected path stays.
        /// </summary>
        public void ResetToDefault()
        {
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, then lets the base class dispose the control and its
        /// children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The path box is read-only, so the browse button is the only way to change the path from
        /// the UI.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdRayFile = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtRayFilePath = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // cmdRayFile
            // 
            this.cmdRayFile.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.cmdRayFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdRayFile.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdRayFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdRayFile.Location = new System.Drawing.Point(359, 37);
            this.cmdRayFile.Name = "cmdRayFile";
            this.cmdRayFile.Size = new System.Drawing.Size(24, 24);
            this.cmdRayFile.TabIndex = 208;
            this.cmdRayFile.Text = "...";
            this.cmdRayFile.UseVisualStyleBackColor = true;
            this.cmdRayFile.Click += new System.EventHandler(this.cmdRayFile_Click);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.SystemColors.Control;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(13, 19);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(423, 17);
            this.label5.TabIndex = 207;
            this.label5.Text = "File location of the Ray file (*.ray):";
            // 
            // txtRayFilePath
            // 
            this.txtRayFilePath.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRayFilePath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRayFilePath.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRayFilePath.ForeColor = System.Drawing.SystemColors.Control;
            this.txtRayFilePath.Location = new System.Drawing.Point(15, 39);
            this.txtRayFilePath.Name = "txtRayFilePath";
            this.txtRayFilePath.ReadOnly = true;
            this.txtRayFilePath.Size = new System.Drawing.Size(338, 19);
            this.txtRayFilePath.TabIndex = 210;
            this.txtRayFilePath.Text = "no file selected";
            // 
            // FX64_RayLightSource
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.Controls.Add(this.txtRayFilePath);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmdRayFile);
            this.Name = "FX64_RayLightSource";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }

}
