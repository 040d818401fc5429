/*
 * A test form that builds Inventor render styles from four colors and three numbers. The colors
 * are picked with color dialogs and kept as the back colors of four small labels; the numbers are
 * spin box values divided by 100. Each of the three apply buttons creates a new GUID-named style
 * with the same settings and differs only in the target. Apply Occ overrides the style on the
 * first occurrence of the active assembly, and Apply Part makes it the active style of that
 * occurrence's part document. Apply Face overrides it on one face of that part. Failures inside
 * the try blocks are swallowed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace ralneDex.FX64_Controls
{
    public class Form1 : FX64_WindowsForm
    {
        private System.Windows.Forms.Button cmdAmbient;
        private System.Windows.Forms.Button cmdDiffuse;
        private System.Windows.Forms.Button cmdEmissive;
        private System.Windows.Forms.Button cmdSpeculat;
        private System.Windows.Forms.NumericUpDown Reflectivity;
        private System.Windows.Forms.NumericUpDown Opacity;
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
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles cmdAmbient; each color button stores its choice as a label's BackColor, which
        /// the apply handlers read, and a cancelled dialog keeps the previous color, white at
        /// start.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.lblAmbient.BackColor = colorDialog.Color;
            }
        }

        private void cmdDiffuse_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.lblDiffuse.BackColor = colorDialog.Color;
            }
        }

        private void cmdEmissive_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.lblEmissive.BackColor = colorDialog.Color;
            }
        }

        private void cmdSpeculat_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.lblSpecular.BackColor = colorDialog.Color;
            }
        }

        private void Apply_Click(object sender, EventArgs e)
        {
            Inventor.Document doc = (Inventor.Document)FX64_Utility.InvApp.ActiveDocument;
            if (doc == null)
            {
                return;
            }
            // The style is created before the try, so a non-assembly document still gets the new
            // style even though applying it below fails; the GUID name means every click adds
            // another style.
            Inventor.RenderStyle renderStyle = doc.RenderStyles.Add(Guid.NewGuid().ToString());
            // R, G and B are bytes from 0 to 255 passed straight through; an untouched label gives
            // 255, 255, 255.
            renderStyle.SetAmbientColor(lblAmbient.BackColor.R, lblAmbient.BackColor.G, lblAmbient.BackColor.B);
            renderStyle.SetDiffuseColor(lblDiffuse.BackColor.R, lblDiffuse.BackColor.G, lblDiffuse.BackColor.B);
            renderStyle.SetEmissiveColor(lblEmissive.BackColor.R, lblEmissive.BackColor.G, lblEmissive.BackColor.B);
            renderStyle.SetSpecularColor(lblSpecular.BackColor.R, lblSpecular.BackColor.G, lblSpecular.BackColor.B);
            // The spin boxes keep the default range of 0 to 100, so dividing by 100 maps them to
            // 0.0 through 1.0; for example, 50 becomes 0.5.
            renderStyle.Reflectivity = (double)this.Reflectivity.Value / 100;
            renderStyle.Opacity = (double)this.Opacity.Value / 100;
            renderStyle.Refraction = (double)this.Refraction.Value / 100;
            // For a non-assembly document the as cast yields null, and the exception that follows
            // is swallowed here, as is a missing first occurrence; occurrences are indexed from 1.
            try
            {
                (FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.Occurrences[1].SetRenderStyle(Inventor.StyleSourceTypeEnum.kOccurrenceOverrideStyleSource, renderStyle);
            }
            catch (Exception exc)
            {
                //no Assebly open
            }

        }

        private void cmdPart_Click(object sender, EventArgs e)
        {
            try
            {
                // The style goes into the part's RenderStyles, and the whole chain is inside the
                // try, so a non-assembly document or a non-part occurrence creates nothing.
                Inventor.RenderStyle renderStyle = ((FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.Occurrences[1].Definition.Document
                    as Inventor.PartDocument).RenderStyles.Add(Guid.NewGuid().ToString());
                renderStyle.SetAmbientColor(lblAmbient.BackColor.R, lblAmbient.BackColor.G, lblAmbient.BackColor.B);
                renderStyle.SetDiffuseColor(lblDiffuse.BackColor.R, lblDiffuse.BackColor.G, lblDiffuse.BackColor.B);
                renderStyle.SetEmissiveColor(lblEmissive.BackColor.R, lblEmissive.BackColor.G, lblEmissive.BackColor.B);
                renderStyle.SetSpecularColor(lblSpecular.BackColor.R, lblSpecular.BackColor.G, lblSpecular.BackColor.B);
                renderStyle.Reflectivity = (double)this.Reflectivity.Value / 100;
                renderStyle.Opacity = (double)this.Opacity.Value / 100;
                renderStyle.Refraction = (double)this.Refraction.Value / 100;
                ((FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.Occurrences[1].Definition.Document as Inventor.PartDocument).ActiveRenderStyle = renderStyle;
            }
            catch (Exception exc)
            {
                //no Assebly open
            }
        }

        /// <summary>
        /// Handles button1 (Apply Face); it creates the style in the part as above and sets it on
        /// only the first face of the first body of the first occurrence.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            try
            {
                Inventor.RenderStyle renderStyle = ((FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.Occurrences[1].Definition.Document
                    as Inventor.PartDocument).RenderStyles.Add(Guid.NewGuid().ToString());
                renderStyle.SetAmbientColor(lblAmbient.BackColor.R, lblAmbient.BackColor.G, lblAmbient.BackColor.B);
                renderStyle.SetDiffuseColor(lblDiffuse.BackColor.R, lblDiffuse.BackColor.G, lblDiffuse.BackColor.B);
                renderStyle.SetEmissiveColor(lblEmissive.BackColor.R, lblEmissive.BackColor.G, lblEmissive.BackColor.B);
                renderStyle.SetSpecularColor(lblSpecular.BackColor.R, lblSpecular.BackColor.G, lblSpecular.BackColor.B);
                renderStyle.Reflectivity = (double)this.Reflectivity.Value / 100;
                renderStyle.Opacity = (double)this.Opacity.Value / 100;
                renderStyle.Refraction = (double)this.Refraction.Value / 100;

                // In the assembly the face is a proxy; NativeObject gives the face in the part's
                // own definition, and the override is set on that face.
                dynamic bodyProxy = (FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.Occurrences[1].SurfaceBodies[1].Faces[1] as Inventor.FaceProxy;
                (bodyProxy.NativeObject as Inventor.Face).SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverrideRenderStyle, renderStyle);
            }
            catch (Exception exc)
            {
                //no Assebly open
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
        /// cmdAmbient is wired to button1_Click and button1 to button1_Click_1; the spin boxes get
        /// no Minimum or Maximum, so their defaults set the range used above.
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
            this.Reflectivity.Size = new System.Drawing.Size(44, 20);
            this.Reflectivity.TabIndex = 5;
            // 
            // Opacity
            // 
            this.Opacity.Location = new System.Drawing.Point(158, 112);
            this.Opacity.Name = "Opacity";
            this.Opacity.Size = new System.Drawing.Size(45, 20);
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
            this.lblRefraction.Size = new System.Drawing.Size(56, 13);
            this.lblRefraction.TabIndex = 16;
            this.lblRefraction.Text = "Refraction";
            // 
            // Refraction
            // 
            this.Refraction.Location = new System.Drawing.Point(10, 112);
            this.Refraction.Name = "Refraction";
            this.Refraction.Size = new System.Drawing.Size(55, 20);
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
