/*
 * A Windows Forms dialog for building an Inventor render style by hand and applying it to the
 * first occurrence of the active assembly. The Ambient, Diffuse, Emissive and Specular buttons
 * open a color picker, and the chosen color is stored in the BackColor of the matching label
 * swatch. The three apply handlers read those swatches and the three numeric boxes back out, so
 * the labels act as the form's only color state. The handlers differ only in their target: an
 * override on the occurrence, the active style of the occurrence's part document, or an override
 * on one face of that part.
 */
using System;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class Form1 : FX64_WindowsForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button cmdAmbient;
        private System.Windows.Forms.Button cmdDiffuse;
        private System.Windows.Forms.Button cmdEmissive;
        private System.Windows.Forms.Button cmdSpeculat;
        /// <summary>
        /// Reflectivity, Opacity and Refraction hold whole percentages that the apply handlers
        /// divide by 100. With the NumericUpDown defaults of 0 to 100, an entry of 35 becomes 0.35.
        /// </summary>
        private System.Windows.Forms.NumericUpDown Reflectivity;
        private System.Windows.Forms.NumericUpDown Opacity;
        /// <summary>
        /// The BackColor of each of these four swatch labels is the color that goes into the render
        /// style, and each starts white.
        /// </summary>
        private System.Windows.Forms.Label lblAmbient;
        private System.Windows.Forms.Label lblDiffuse;
        private System.Windows.Forms.Label lblEmissive;
        private System.Windows.Forms.Label lblSpecular;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button Apply;
        private System.Windows.Forms.Label lblRefraction;
        private System.Windows.Forms.NumericUpDown Refraction;
        private System.Windows.Forms.Button cmdPart;
        private System.Windows.Forms.Button button1;

        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The designer wires this handler to cmdAmbient's Click event, not to button1. If the user
        /// cancels the dialog, the swatch keeps its previous color.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ColorDialog colorDlg = new ColorDialog();
            if (colorDlg.ShowDialog() == DialogResult.OK)
            {

                lblAmbient.BackColor = colorDlg.Color;
            }

        }

        private void cmdDiffuse_Click(object sender, EventArgs e)
        {
            ColorDialog colorDlg = new ColorDialog();
            if (colorDlg.ShowDialog() == DialogResult.OK)
            {
                lblDiffuse.BackColor = colorDlg.Color;
            }
        }

        private void cmdEmissive_Click(object sender, EventArgs e)
        {
            ColorDialog colorDlg = new ColorDialog();
            if (colorDlg.ShowDialog() == DialogResult.OK)
            {
                lblEmissive.BackColor = colorDlg.Color;
            }
        }

        private void cmdSpeculat_Click(object sender, EventArgs e)
        {
            ColorDialog colorDlg = new ColorDialog();
            if (colorDlg.ShowDialog() == DialogResult.OK)
            {
                lblSpecular.BackColor = colorDlg.Color;
            }
        }

        /// <summary>
        /// Adds a new render style to the active document and sets it as an override on occurrence
        /// 1, which is the first occurrence because Inventor collections are 1-based. The Guid name
        /// makes every click create a separately named style.
        /// </summary>
        private void Apply_Click(object sender, EventArgs e)
        {
            if (FX64_Utility.InvApp.ActiveDocument == null)
            {
                return;
            }
            Inventor.RenderStyle newRStyle = FX64_Utility.InvApp.ActiveDocument.RenderStyles.Add(Guid.NewGuid().ToString());
            newRStyle.SetAmbientColor(lblAmbient.BackColor.R, lblAmbient.BackColor.G,       lblAmbient.BackColor.B);
            newRStyle.SetDiffuseColor(lblDiffuse.BackColor.R, lblDiffuse.BackColor.G,       lblDiffuse.BackColor.B);
            newRStyle.SetEmissiveColor(lblEmissive.BackColor.R, lblEmissive.BackColor.G,    lblEmissive.BackColor.B);
            newRStyle.SetSpecularColor(lblSpecular.BackColor.R, lblSpecular.BackColor.G,    lblSpecular.BackColor.B);
            newRStyle.Reflectivity = (Double)Reflectivity.Value/100;
            newRStyle.Opacity = (Double)Opacity.Value/100;
            newRStyle.Refraction = (Double)Refraction.Value/100;
            // A non-assembly active document fails the cast here, and so does an assembly with no
            // occurrences. The exception is logged and the handler returns.
            try
            {
                ((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).ComponentDefinition.Occurrences[1].SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverriddenStyle, newRStyle);
    
            }
            catch (Exception inExc)
            {
                FX64_Utility.LogException(inExc);

                return;
            }
            

        }

        /// <summary>
        /// Creates the style inside the part document referenced by the first occurrence and makes
        /// it that part's active render style. The document is changed for every occurrence of the
        /// part, not just this one. There is no null check, so a missing active document throws
        /// inside the try and is only logged.
        /// </summary>
        private void cmdPart_Click(object sender, EventArgs e)
        {
            try
            {
                Inventor.RenderStyle newRStyle = ((Inventor.PartDocument)((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).ComponentDefinition.Occurrences[1].Definition.Document).RenderStyles.Add(Guid.NewGuid().ToString());
                newRStyle.SetAmbientColor(lblAmbient.BackColor.R, lblAmbient.BackColor.G, lblAmbient.BackColor.B);
                newRStyle.SetDiffuseColor(lblDiffuse.BackColor.R, lblDiffuse.BackColor.G, lblDiffuse.BackColor.B);
                newRStyle.SetEmissiveColor(lblEmissive.BackColor.R, lblEmissive.BackColor.G, lblEmissive.BackColor.B);
                newRStyle.SetSpecularColor(lblSpecular.BackColor.R, lblSpecular.BackColor.G, lblSpecular.BackColor.B);
                newRStyle.Reflectivity = (Double)Reflectivity.Value / 100;
                newRStyle.Opacity = (Double)Opacity.Value / 100;
                newRStyle.Refraction = (Double)Refraction.Value / 100;
                ((Inventor.PartDocument)((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).ComponentDefinition.Occurrences[1].Definition.Document).ActiveRenderStyle = newRStyle;

            }
            catch (Exception inExc)
            {
                FX64_Utility.LogException(inExc);

                return;
            }
        }

        /// <summary>
        /// The face reached through the occurrence is an assembly-context proxy. NativeObject
        /// resolves it to the real face in the part, which is why the style is created in the part
        /// document rather than the assembly. Only face 1 of body 1 is affected.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            try
            {
                Inventor.RenderStyle newRStyle = ((Inventor.PartDocument)((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).ComponentDefinition.Occurrences[1].Definition.Document).RenderStyles.Add(Guid.NewGuid().ToString());
               
                newRStyle.SetAmbientColor(lblAmbient.BackColor.R, lblAmbient.BackColor.G, lblAmbient.BackColor.B);
                newRStyle.SetDiffuseColor(lblDiffuse.BackColor.R, lblDiffuse.BackColor.G, lblDiffuse.BackColor.B);
                newRStyle.SetEmissiveColor(lblEmissive.BackColor.R, lblEmissive.BackColor.G, lblEmissive.BackColor.B);
                newRStyle.SetSpecularColor(lblSpecular.BackColor.R, lblSpecular.BackColor.G, lblSpecular.BackColor.B);
                newRStyle.Reflectivity = (Double)Reflectivity.Value / 100;
                newRStyle.Opacity = (Double)Opacity.Value / 100;
                newRStyle.Refraction = (Double)Refraction.Value / 100;
                ((Inventor.FaceProxy)((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).ComponentDefinition.Occurrences[1].SurfaceBodies[1].Faces[1]).NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverriddenStyle, newRStyle);

            }
            catch (Exception inExc)
            {
                FX64_Utility.LogException(inExc);

                return;
            }
        }

        /// <summary>
        /// Releases the designer components container along with the form.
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
        /// Designer-generated layout. The three NumericUpDown controls are bracketed by
        /// BeginInit/EndInit and the whole form by SuspendLayout/ResumeLayout, so properties apply
        /// as a batch. Note the Click wiring: cmdAmbient → button1_Click, button1 ("Apply Face") →
        /// button1_Click_1.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdAmbient = new System.Windows.Forms.Button();
            this.cmdDiffuse = new System.Windows.Forms.Button();
            this.cmdEmissive = new System.Windows.Forms.Button();
            this.cmdSpeculat = new System.Windows.Forms.Button();
            this.Reflectivity = new System.Windows.Forms.NumericUpDown();
            this.Opacity = new System.Windows.Forms.NumericUpDown();
            this.lblAmbient = new System.Windows.Forms.Label();
            this.lblDiffuse = new System.Windows.Forms.Label();
            this.lblEmissive = new System.Windows.Forms.Label();
            this.lblSpecular = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Apply = new System.Windows.Forms.Button();
            this.lblRefraction = new System.Windows.Forms.Label();
            this.Refraction = new System.Windows.Forms.NumericUpDown();
            this.cmdPart = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.Reflectivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Opacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Refraction)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdAmbient
            // 
            this.cmdAmbient.Location = new System.Drawing.Point(12, 9);
            this.cmdAmbient.Name = "cmdAmbient";
            this.cmdAmbient.Size = new System.Drawing.Size(64, 25);
            this.cmdAmbient.TabIndex = 0;
            this.cmdAmbient.Text = "Ambient";
            this.cmdAmbient.UseVisualStyleBackColor = true;
            this.cmdAmbient.Click += new System.EventHandler(this.button1_Click);
            // 
            // cmdDiffuse
            // 
            this.cmdDiffuse.Location = new System.Drawing.Point(12, 40);
            this.cmdDiffuse.Name = "cmdDiffuse";
            this.cmdDiffuse.Size = new System.Drawing.Size(64, 25);
            this.cmdDiffuse.TabIndex = 1;
            this.cmdDiffuse.Text = "Diffuse";
            this.cmdDiffuse.UseVisualStyleBackColor = true;
            this.cmdDiffuse.Click += new System.EventHandler(this.cmdDiffuse_Click);
            // 
            // cmdEmissive
            // 
            this.cmdEmissive.Location = new System.Drawing.Point(128, 9);
            this.cmdEmissive.Name = "cmdEmissive";
            this.cmdEmissive.Size = new System.Drawing.Size(64, 25);
            this.cmdEmissive.TabIndex = 2;
            this.cmdEmissive.Text = "Emissive";
            this.cmdEmissive.UseVisualStyleBackColor = true;
            this.cmdEmissive.Click += new System.EventHandler(this.cmdEmissive_Click);
            // 
            // cmdSpeculat
            // 
            this.cmdSpeculat.Location = new System.Drawing.Point(128, 40);
            this.cmdSpeculat.Name = "cmdSpeculat";
            this.cmdSpeculat.Size = new System.Drawing.Size(64, 25);
            this.cmdSpeculat.TabIndex = 3;
            this.cmdSpeculat.Text = "Specular";
            this.cmdSpeculat.UseVisualStyleBackColor = true;
            this.cmdSpeculat.Click += new System.EventHandler(this.cmdSpeculat_Click);
            // 
            // Reflectivity
            // 
            this.Reflectivity.Location = new System.Drawing.Point(84, 112);
            this.Reflectivity.Name = "Reflectivity";
            this.Reflectivity.Size = new System.Drawing.Size(44, 21);
            this.Reflectivity.TabIndex = 5;
            // 
            // Opacity
            // 
            this.Opacity.Location = new System.Drawing.Point(158, 112);
            this.Opacity.Name = "Opacity";
            this.Opacity.Size = new System.Drawing.Size(45, 21);
            this.Opacity.TabIndex = 6;
            // 
            // lblAmbient
            // 
            this.lblAmbient.BackColor = System.Drawing.Color.White;
            this.lblAmbient.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblAmbient.Location = new System.Drawing.Point(82, 15);
            this.lblAmbient.Name = "lblAmbient";
            this.lblAmbient.Size = new System.Drawing.Size(20, 20);
            this.lblAmbient.TabIndex = 7;
            // 
            // lblDiffuse
            // 
            this.lblDiffuse.BackColor = System.Drawing.Color.White;
            this.lblDiffuse.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblDiffuse.Location = new System.Drawing.Point(82, 45);
            this.lblDiffuse.Name = "lblDiffuse";
            this.lblDiffuse.Size = new System.Drawing.Size(20, 20);
            this.lblDiffuse.TabIndex = 8;
            // 
            // lblEmissive
            // 
            this.lblEmissive.BackColor = System.Drawing.Color.White;
            this.lblEmissive.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblEmissive.Location = new System.Drawing.Point(198, 15);
            this.lblEmissive.Name = "lblEmissive";
            this.lblEmissive.Size = new System.Drawing.Size(20, 20);
            this.lblEmissive.TabIndex = 9;
            this.lblEmissive.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSpecular
            // 
            this.lblSpecular.BackColor = System.Drawing.Color.White;
            this.lblSpecular.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblSpecular.Location = new System.Drawing.Point(198, 45);
            this.lblSpecular.Name = "lblSpecular";
            this.lblSpecular.Size = new System.Drawing.Size(20, 20);
            this.lblSpecular.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(93, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Reflectivity";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(166, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Opacity";
            // 
            // Apply
            // 
            this.Apply.Location = new System.Drawing.Point(10, 151);
            this.Apply.Name = "Apply";
            this.Apply.Size = new System.Drawing.Size(75, 23);
            this.Apply.TabIndex = 14;
            this.Apply.Text = "Apply Occ";
            this.Apply.UseVisualStyleBackColor = true;
            this.Apply.Click += new System.EventHandler(this.Apply_Click);
            // 
            // lblRefraction
            // 
            this.lblRefraction.AutoSize = true;
            this.lblRefraction.Location = new System.Drawing.Point(9, 93);
            this.lblRefraction.Name = "lblRefraction";
            this.lblRefraction.Size = new System.Drawing.Size(55, 13);
            this.lblRefraction.TabIndex = 16;
            this.lblRefraction.Text = "Refraction";
            // 
            // Refraction
            // 
            this.Refraction.Location = new System.Drawing.Point(10, 112);
            this.Refraction.Name = "Refraction";
            this.Refraction.Size = new System.Drawing.Size(55, 21);
            this.Refraction.TabIndex = 15;
            // 
            // cmdPart
            // 
            this.cmdPart.Location = new System.Drawing.Point(96, 151);
            this.cmdPart.Name = "cmdPart";
            this.cmdPart.Size = new System.Drawing.Size(75, 23);
            this.cmdPart.TabIndex = 18;
            this.cmdPart.Text = "Apply Part";
            this.cmdPart.UseVisualStyleBackColor = true;
            this.cmdPart.Click += new System.EventHandler(this.cmdPart_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(96, 180);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 19;
            this.button1.Text = "Apply Face";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(257, 210);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cmdPart);
            this.Controls.Add(this.lblRefraction);
            this.Controls.Add(this.Refraction);
            this.Controls.Add(this.Apply);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblSpecular);
            this.Controls.Add(this.lblEmissive);
            this.Controls.Add(this.lblDiffuse);
            this.Controls.Add(this.lblAmbient);
            this.Controls.Add(this.Opacity);
            this.Controls.Add(this.Reflectivity);
            this.Controls.Add(this.cmdSpeculat);
            this.Controls.Add(this.cmdEmissive);
            this.Controls.Add(this.cmdDiffuse);
            this.Controls.Add(this.cmdAmbient);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.Name = "Form1";
            this.Text = "Form1";
            ((System.ComponentModel.ISupportInitialize)(this.Reflectivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Opacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Refraction)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
