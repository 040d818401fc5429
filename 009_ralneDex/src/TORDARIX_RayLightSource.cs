/*
 * A WinForms user control for a light source defined by a ray file: it shows the file path
 * read-only and lets the user pick a .ray file through a dialog. Setting Occurrence builds a fresh
 * TORDARIX_LightSourceRay from an Inventor ComponentOccurrence and, when present, copies the
 * stored ray file path into the text box. The light source is reachable from outside through
 * TORDARIX_ILightSourceControl.LightSource. Colours follow the application's dark or light style
 * and are applied to every nested control through recursion.
 */
namespace ralneDex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using ralneDex.Classes;
    using ralneDex.Classes.Interfaces;
    using ralneDex.Templates;
    using Inventor;

    public class TORDARIX_RayLightSource : UserControl, TORDARIX_IControlParameters, TORDARIX_IPresentationStyle, TORDARIX_ILightSourceControl, TORDARIX_ILocalizable
    {
        private TORDARIX_Template_ParamsChangedEventHandler _TORDARIX_ModelPropertiesChangedEvent;
        private Button cmdRayFile;
        public Label label5;
        public TextBox txtRayFilePath;

        /// <summary>
        /// Adds or removes a handler without a lock: CompareExchange stores the combined or reduced
        /// delegate only if the field is unchanged since it was read, and otherwise the loop
        /// retries.
        /// </summary>
        public event TORDARIX_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add
            {
                TORDARIX_Template_ParamsChangedEventHandler handler2;
                TORDARIX_Template_ParamsChangedEventHandler _TORDARIX_ModelPropertiesChangedEvent = this._TORDARIX_ModelPropertiesChangedEvent;
                do
                {
                    handler2 = _TORDARIX_ModelPropertiesChangedEvent;
                    TORDARIX_Template_ParamsChangedEventHandler handler3 = (TORDARIX_Template_ParamsChangedEventHandler) Delegate.Combine(handler2, value);
                    _TORDARIX_ModelPropertiesChangedEvent = System.Threading.Interlocked.CompareExchange<TORDARIX_Template_ParamsChangedEventHandler>(ref this._TORDARIX_ModelPropertiesChangedEvent, handler3, handler2);
                }
                while (_TORDARIX_ModelPropertiesChangedEvent != handler2);
            }
            remove
            {
                TORDARIX_Template_ParamsChangedEventHandler handler2;
                TORDARIX_Template_ParamsChangedEventHandler _TORDARIX_ModelPropertiesChangedEvent = this._TORDARIX_ModelPropertiesChangedEvent;
                do
                {
                    handler2 = _TORDARIX_ModelPropertiesChangedEvent;
                    TORDARIX_Template_ParamsChangedEventHandler handler3 = (TORDARIX_Template_ParamsChangedEventHandler) Delegate.Remove(handler2, value);
                    _TORDARIX_ModelPropertiesChangedEvent = System.Threading.Interlocked.CompareExchange<TORDARIX_Template_ParamsChangedEventHandler>(ref this._TORDARIX_ModelPropertiesChangedEvent, handler3, handler2);
                }
                while (_TORDARIX_ModelPropertiesChangedEvent != handler2);
            }
        }

        public bool bSettingValues
        {
            get => 
                this._bSettingValues;
            set => 
                this._bSettingValues = value;
        }

        internal TORDARIX_LightSourceRay LightSourceRay
        {
            get => 
                this._lightSource;
            set => 
                this._lightSource = value;
        }

        public ComponentOccurrence Occurrence
        {
            get => 
                this._occurrence;
            // Storing null returns early and keeps the previous LightSourceRay and path text. Any
            // other value creates a new light source on every set.
            set
            {
                this._occurrence = value;
                if (this._occurrence == null)
                {
                    return;
                }
                this.LightSourceRay = new TORDARIX_LightSourceRay();
                this.LightSourceRay.InitializeFromOccurrence(value);
                // NameIsUsed checks the attribute set first and then the attribute, before either
                // indexer is used. The text is overwritten only when both exist; otherwise it
                // keeps its earlier value, such as the default or localized "no file" text.
                if (this._occurrence.AttributeSets.NameIsUsed["TORDARIX_Optic_Attributes"] && this._occurrence.AttributeSets["TORDARIX_Optic_Attributes"].NameIsUsed["Ray_FilePath"])
                {
                    this.txtRayFilePath.Text = this._occurrence.AttributeSets["TORDARIX_Optic_Attributes"]["Ray_FilePath"].Value.ToString();
                }
            }
        }

        public TORDARIX_RayLightSource()
        {
            this.InitializeComponent();
            this.InitializeLanguage();
            this.SetStyleToControl();
        }

        /// <summary>
        /// Runs the parameterless constructor first so the controls exist. Unlike the Occurrence
        /// setter, it neither stores the occurrence nor reads the path attribute.
        /// </summary>
        public TORDARIX_RayLightSource(ComponentOccurrence Data) : this()
        {
            this.LightSourceRay = new TORDARIX_LightSourceRay();
            this.LightSourceRay.InitializeFromOccurrence(Data);
        }

        public List<TORDARIX_Parameter> ControlParameters
        {
            get => 
                this._controlParameters;
            set => 
                this._controlParameters = value;
        }

        public void SetStyleToControl()
        {
            Color foreColor = TORDARIX_Utility.ForeColor;
            TORDARIX_LambdaSpectApplication.eBackColorStyle backColorStyle = TORDARIX_Utility.BackColorStyle;
            base.ForeColor = foreColor;
            if (backColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                base.BackColor = TORDARIX_Utility.DarkBackground;
            }
            else
            {
                base.BackColor = TORDARIX_Utility.LightBackground;
            }
            // Unlike a flat loop, this reaches controls nested inside child containers as well.
            this.recursecontrols(this, foreColor, backColorStyle);
            base.Invalidate();
        }

        /// <summary>
        /// Depth-first walk over every descendant. The recursion ends at controls whose Controls
        /// collection is empty, because the foreach then has nothing to visit.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, TORDARIX_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            foreach (Control control in (IEnumerable) parentControl.Controls)
            {
                control.ForeColor = foreColor;
                if (backStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    control.BackColor = TORDARIX_Utility.DarkBackground;
                }
                else
                {
                    control.BackColor = TORDARIX_Utility.LightBackground;
                }
                if (control.Controls != null)
                {
                    this.recursecontrols(control, foreColor, backStyle);
                }
            }
        }

        private void cmdRayFile_Click(object sender, EventArgs e)
        {
            // The dialog opens in the RayFiles folder under SystemFolder, lists only *.ray files,
            // and is owned by the Inventor main frame.
            OpenFileDialog dialog = new OpenFileDialog {
                InitialDirectory = Path.Combine(TORDARIX_Utility.SystemFolder, "RayFiles"),
                Filter = "Ray|*.ray"
            };
            // Only OK changes the text, so cancelling keeps the previous path. Picking a file
            // changes only the text box; LightSourceRay is not touched here.
            if (dialog.ShowDialog(TORDARIX_Utility.InvMainFrame) == DialogResult.OK)
            {
                this.txtRayFilePath.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Exposes the ray light source only through TORDARIX_ILightSourceControl.
        /// </summary>
        TORDARIX_ILightSource TORDARIX_ILightSourceControl.LightSource =>
            this.LightSourceRay;

        public void InitializeLanguage()
        {
            // Only German replaces the texts; for any other language the designer's English texts
            // stay. The constructor calls this before any occurrence is set, so a path from
            // Occurrence or from the dialog later replaces the German placeholder.
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                this.label5.Text = "Strahlendatei:";
                this.txtRayFilePath.Text = "Keine Datei ausgewählt";
            }
        }

        public void ResetToDefault()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the path box is ReadOnly, so the path changes only through the dialog
        /// or the occurrence attribute.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdRayFile = new Button();
            this.label5 = new Label();
            this.txtRayFilePath = new TextBox();
            this.SuspendLayout();
            // 
            // cmdRayFile
            // 
            this.cmdRayFile.FlatAppearance.BorderColor = SystemColors.Control;
            this.cmdRayFile.FlatStyle = FlatStyle.System;
            this.cmdRayFile.ForeColor = SystemColors.Control;
            this.cmdRayFile.ImeMode = ImeMode.NoControl;
            this.cmdRayFile.Location = new Point(359, 37);
            this.cmdRayFile.Name = "cmdRayFile";
            this.cmdRayFile.Size = new Size(24, 24);
            this.cmdRayFile.TabIndex = 208;
            this.cmdRayFile.Text = "...";
            this.cmdRayFile.UseVisualStyleBackColor = true;
            this.cmdRayFile.Click += new EventHandler(this.cmdRayFile_Click);
            // 
            // label5
            // 
            this.label5.BackColor = Color.Transparent;
            this.label5.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = SystemColors.Control;
            this.label5.ImeMode = ImeMode.NoControl;
            this.label5.Location = new Point(13, 19);
            this.label5.Margin = new Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(423, 17);
            this.label5.TabIndex = 207;
            this.label5.Text = "File location of the Ray file (*.ray):";
            // 
            // txtRayFilePath
            // 
            this.txtRayFilePath.BackColor = Color.FromArgb(68, 68, 68);
            this.txtRayFilePath.BorderStyle = BorderStyle.FixedSingle;
            this.txtRayFilePath.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtRayFilePath.ForeColor = SystemColors.Control;
            this.txtRayFilePath.Location = new Point(15, 39);
            this.txtRayFilePath.Name = "txtRayFilePath";
            this.txtRayFilePath.ReadOnly = true;
            this.txtRayFilePath.Size = new Size(338, 19);
            this.txtRayFilePath.TabIndex = 210;
            this.txtRayFilePath.Text = "no file selected";
            // 
            // TORDARIX_RayLightSource
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(53, 56, 57);
            this.Controls.Add(this.txtRayFilePath);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmdRayFile);
            this.Name = "TORDARIX_RayLightSource";
            this.Size = new Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private List<TORDARIX_Parameter> _controlParameters = new List<TORDARIX_Parameter>();
        /// <summary>
        /// Set through the Occurrence property; it stays null until a non-null occurrence is
        /// assigned.
        /// </summary>
        private ComponentOccurrence _occurrence = null;
        private bool _bSettingValues = false;
        /// <summary>
        /// Built by the Occurrence setter or the Data constructor; null before either runs.
        /// </summary>
        private TORDARIX_LightSourceRay _lightSource = null;
        private IContainer components = null;
    }
}
