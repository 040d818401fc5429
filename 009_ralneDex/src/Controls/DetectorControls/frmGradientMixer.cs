/*
 * A modal dialog for picking a plot colour gradient: either a custom blend of two end colours with
 * up to two optional middle stops at percentage positions, or one of two predefined bitmaps from
 * the resources. The constructor restores colours, checkboxes, positions and the selected option
 * from a PlotValueGradient, and Load copies the colours onto the swatch labels. Each colour pick,
 * checkbox toggle or position change rebuilds a 1×256 gradient bitmap and its horizontal preview
 * through CreateGradient. OK packs the chosen bitmap and all control values into returnSettings
 * and closes with DialogResult.OK, while Cancel closes without assigning returnSettings.
 */
using ralneDex.FX64_Controls;
using ralneDex.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ralneDex;

namespace ralneDex.Controls.DetectorControls
{
    public class frmGradientMixer : FX64_WindowsForm, FX64_ILocalizable
    {

        /// <summary>
        /// Each stored colour is read on its own, so one unreadable entry resets only that colour
        /// to white. With null settings the field defaults stay (black, white, green, yellow) and
        /// the designer defaults apply: positions 40 and 70, both middle stops off, heat spectrum
        /// selected.
        /// </summary>
        public frmGradientMixer(PlotValueGradient originalSettings)
        {
            this.InitializeComponent();
            base.Opacity = 0.0;
            if (originalSettings != null)
            {
                try
                {
                    this.c1 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor1);
                }
                catch (Exception e)
                {
                    FX64_Utility.LogException(e);
                    this.c1 = Color.White;
                }
                try
                {
                    this.c2 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor2);
                }
                catch (Exception e2)
                {
                    FX64_Utility.LogException(e2);
                    this.c2 = Color.White;
                }
                try
                {
                    this.c3 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor3);
                }
                catch (Exception e3)
                {
                    FX64_Utility.LogException(e3);
                    this.c3 = Color.White;
                }
                try
                {
                    this.c4 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor4);
                }
                catch (Exception e4)
                {
                    FX64_Utility.LogException(e4);
                    this.c4 = Color.White;
                }

                // These assignments fire the CheckedChanged and ValueChanged handlers wired in
                // InitializeComponent, so CreateGradient already runs here, before Load.
                // NumericUpDown throws if a stored percent lies outside its default 0–100 range.
                this.chkColor3.Checked = originalSettings.Color3Checked;
                this.chkColor4.Checked = originalSettings.Color4Checked;

                this.numPosition3.Value = (decimal)originalSettings.Color3Percent;
                this.numPosition4.Value = (decimal)originalSettings.Color4Percent;

                // An index other than 0, 1 or 2 leaves the designer's default, the heat spectrum,
                // selected.
                switch (originalSettings.SelectedCheckboxIndex)
                {
                    case 0:
                        this.radCustom.Checked = true;
                        break;
                    case 1:
                        this.radHeat.Checked = true;
                        break;
                    case 2:
                        this.radIntensity.Checked = true;
                        break;
                }
            }
            // The predefined bitmaps are turned 90 degrees before being shown stretched across the
            // 481×21 panels.
            Bitmap bitmap = Resources.HeatSpectrum;
            bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.pnlHeatmap.BackgroundImage = bitmap;

            bitmap = Resources.HeatColorScale;
            bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.pnlIntensity.BackgroundImage = bitmap;
        }

        /// <summary>
        /// The chained assignment updates both the field used for drawing and the swatch label that
        /// cmdOK_Click reads. If the colour dialog is cancelled the colour stays as it was, but the
        /// gradient is still rebuilt.
        /// </summary>
        private void lblColor1_Click(object sender, EventArgs e)
        {
            if (this.dlgColor.ShowDialog() == DialogResult.OK)
            {
                this.lblColor1.BackColor = (this.c1 = this.dlgColor.Color);
            }
            this.CreateGradient();
        }

        private void lblColor2_Click(object sender, EventArgs e)
        {
            if (this.dlgColor.ShowDialog() == DialogResult.OK)
            {
                this.lblColor2.BackColor = (this.c2 = this.dlgColor.Color);
            }
            this.CreateGradient();
        }

        /// <summary>
        /// Draws the custom gradient into a bitmap 1 pixel wide and 256 pixels tall. A 90°
        /// LinearGradientBrush runs down the y axis, with c1 at position 0, c2 at position 1, and
        /// any checked middle stops inserted between them. Exceptions are logged, and the preview
        /// panel then keeps its previous image.
        /// </summary>
        private void CreateGradient()
        {
            try
            {
                this._gradient = new Bitmap(1, 256);
                Graphics graphics = Graphics.FromImage(this.Gradient);
                graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, 1, 256));
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new Rectangle(0, 0, 1, 256), this.c1, this.c2, 90f);

                ColorBlend colorBlend = new ColorBlend();
                List<Color> list = new List<Color>
                {
                    this.c1
                };
                List<float> list2 = new List<float>
                {
                    0f
                };

                // Stops are added in ascending position order, because a ColorBlend runs from 0 to
                // 1. For example, position3 = 80 and position4 = 30 give c1, c4, c3, c2 at 0, 0.3,
                // 0.8, 1. The defaults 40 and 70 give c1, c3, c4, c2 at 0, 0.4, 0.7, 1. Equal
                // positions take the else branch, so c3 comes first.
                if (this.chkColor3.Checked && this.chkColor4.Checked)
                {
                    if (this.numPosition3.Value > this.numPosition4.Value)
                    {
                        list.Add(this.c4);
                        list2.Add((float)((double)this.numPosition4.Value / 100.0));

                        list.Add(this.c3);
                        list2.Add((float)((double)this.numPosition3.Value / 100.0));
                    }
                    else
                    {
                        list.Add(this.c3);
                        list2.Add((float)((double)this.numPosition3.Value / 100.0));

                        list.Add(this.c4);
                        list2.Add((float)((double)this.numPosition4.Value / 100.0));
                    }
                }
                else
                {
                    // With one stop checked, only that stop is inserted. With none, the blend is
                    // just c1 at 0 and c2 at 1.
                    if (this.chkColor3.Checked)
                    {
                        list.Add(this.c3);
                        list2.Add((float)((double)this.numPosition3.Value / 100.0));
                    }
                    if (this.chkColor4.Checked)
                    {
                        list.Add(this.c4);
                        list2.Add((float)((double)this.numPosition4.Value / 100.0));
                    }
                }

                list.Add(this.c2);
                list2.Add(1f);
                colorBlend.Colors = list.ToArray();
                colorBlend.Positions = list2.ToArray();
                linearGradientBrush.InterpolationColors = colorBlend;
                graphics.FillRectangle(linearGradientBrush, new Rectangle(0, 0, 1, 256));
                linearGradientBrush.Dispose();
                // The 180° flip puts c2 in row 0 and c1 in row 255 of Gradient. The clone is then
                // turned 90° clockwise into a 256×1 strip with c1 at the left end and c2 at the
                // right, matching the Color 1 swatch on the left and the Color 4 swatch on the
                // right.
                this.Gradient.RotateFlip(RotateFlipType.Rotate180FlipNone);
                Bitmap bitmap = (Bitmap)this.Gradient.Clone();
                bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.pnlImage.BackgroundImage = bitmap;
            }
            catch (Exception e)
            {
                ralneDex.FX64_Utility.LogException(e);
                FX64_Utility.Log("Exception in GradientMixer > CreateGradient");
            }
        }

        /// <summary>
        /// The index is 0, 1 or 2 for custom, heat or intensity. If no option is checked, the
        /// bitmap stays null and the index stays -1. Colours are taken from the swatch labels,
        /// which Load and the click handlers keep equal to c1–c4.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            Settings settings = new Settings();
            Bitmap bitmap = null;
            int indexSelectedCheckbox = -1;
            if (this.radCustom.Checked)
            {
                bitmap = this.Gradient;
                indexSelectedCheckbox = 0;
            }
            else if (this.radHeat.Checked)
            {
                bitmap = Resources.HeatSpectrum;
                indexSelectedCheckbox = 1;
            }
            else if (this.radIntensity.Checked)
            {
                bitmap = Resources.HeatColorScale;
                indexSelectedCheckbox = 2;
            }

            this.returnSettings = new PlotValueGradient(bitmap, this.lblColor1.BackColor, this.lblColor2.BackColor, this.lblColor3.BackColor, this.lblColor4.BackColor, indexSelectedCheckbox, this.chkColor3.Checked, this.chkColor4.Checked, (double)this.numPosition3.Value, (double)this.numPosition4.Value);
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// Clicking a preview strip selects its matching option, which then triggers
        /// radioButton_CheckedChanged.
        /// </summary>
        private void pnlHeatmap_MouseClick(object sender, MouseEventArgs e)
        {
            this.radHeat.Checked = true;
        }

        private void pnlImage_MouseClick(object sender, MouseEventArgs e)
        {
            this.radCustom.Checked = true;
        }

        private void pnlIntensity_MouseClick(object sender, MouseEventArgs e)
        {
            this.radIntensity.Checked = true;
        }

        private void lblColor3_Click(object sender, EventArgs e)
        {
            if (this.dlgColor.ShowDialog() == DialogResult.OK)
            {
                this.lblColor3.BackColor = (this.c3 = this.dlgColor.Color);
            }
            this.CreateGradient();
        }

        private void lblColor4_Click(object sender, EventArgs e)
        {
            if (this.dlgColor.ShowDialog() == DialogResult.OK)
            {
                this.lblColor4.BackColor = (this.c4 = this.dlgColor.Color);
            }
            this.CreateGradient();
        }

        /// <summary>
        /// Shared by both position boxes, so every change redraws the gradient at once.
        /// </summary>
        private void _ValueChanged(object sender, EventArgs e)
        {
            this.CreateGradient();
        }

        /// <summary>
        /// Shared by both middle-stop checkboxes.
        /// </summary>
        private void _CheckedChanged(object sender, EventArgs e)
        {
            this.CreateGradient();
        }

        /// <summary>
        /// Until this point the swatches still show their designer colours. This copies the
        /// restored colours onto them and draws the first preview.
        /// </summary>
        private void frmGradientMixer_Load(object sender, EventArgs e)
        {
            this.lblColor1.BackColor = this.c1;
            this.lblColor2.BackColor = this.c2;
            this.lblColor3.BackColor = this.c3;
            this.lblColor4.BackColor = this.c4;
            this.CreateGradient();
        }

        /// <summary>
        /// Only "Deutsch" replaces the designer's English texts. On screen the colours are numbered
        /// by position: c1 is Color 1, the c3 checkbox is Color 2, the c4 checkbox is Color 3, and
        /// c2 is Color 4.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                this.chkColor3.Text = "Farbe 2";
                this.chkColor4.Text = "Farbe 3";
                this.cmdCancel.Text = "Abbruch";
                this.fX64_GroupBox1.CaptionText = "Eigener Farbverlauf";
                this.grpPredefGradient.CaptionText = "Vorgegebener Farbverlauf";
                this.label3.Text = "Farbe 1";
                this.label4.Text = "Farbe 4";
            }
        }

        /// <summary>
        /// The three options sit in different containers (two small panels and the custom group
        /// box), so WinForms does not make them exclusive. This handler unchecks the other two when
        /// one becomes checked. Those unchecks re-enter with Checked false and do nothing, which
        /// ends the chain.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                if (sender == this.radCustom)
                {
                    this.radIntensity.Checked = false;
                    this.radHeat.Checked = false;
                    return;
                }
                if (sender == this.radHeat)
                {
                    this.radIntensity.Checked = false;
                    this.radCustom.Checked = false;
                    return;
                }
                if (sender == this.radIntensity)
                {
                    this.radCustom.Checked = false;
                    this.radHeat.Checked = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires every event handler the form relies on.
        /// numPosition3 starts at 40, numPosition4 at 70, and radHeat starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmGradientMixer));
            this.dlgColor = new ColorDialog();
            this.lblColor1 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.lblColor2 = new Label();
            this.pnlImage = new Panel();
            this.radCustom = new FX64_RadioButton();
            this.radHeat = new FX64_RadioButton();
            this.pnlHeatmap = new Panel();
            this.radIntensity = new FX64_RadioButton();
            this.pnlIntensity = new Panel();
            this.numPosition3 = new NumericUpDown();
            this.lblColor3 = new Label();
            this.numPosition4 = new NumericUpDown();
            this.lblColor4 = new Label();
            this.chkColor3 = new FX64_CheckBox();
            this.chkColor4 = new FX64_CheckBox();
            this.cmdCancel = new FX64_ButtonMiddle();
            this.cmdOK = new FX64_ButtonMiddle();
            this.grpPredefGradient = new FX64_GroupBox();
            this.panel2 = new Panel();
            this.panel1 = new Panel();
            this.fX64_GroupBox1 = new FX64_GroupBox();
            ((ISupportInitialize)this.numPosition3).BeginInit();
            ((ISupportInitialize)this.numPosition4).BeginInit();
            this.grpPredefGradient.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.fX64_GroupBox1.SuspendLayout();
            base.SuspendLayout();
            this.lblColor1.BackColor = SystemColors.ButtonHighlight;
            this.lblColor1.BorderStyle = BorderStyle.Fixed3D;
            this.lblColor1.ImeMode = ImeMode.NoControl;
            this.lblColor1.Location = new Point(89, 48);
            this.lblColor1.Name = "lblColor1";
            this.lblColor1.Size = new Size(20, 20);
            this.lblColor1.TabIndex = 1;
            this.lblColor1.Click += this.lblColor1_Click;
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.ImeMode = ImeMode.NoControl;
            this.label3.Location = new Point(40, 52);
            this.label3.Name = "label3";
            this.label3.Size = new Size(43, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Color 1:";
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.ImeMode = ImeMode.NoControl;
            this.label4.Location = new Point(456, 52);
            this.label4.Name = "label4";
            this.label4.Size = new Size(43, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Color 4:";
            this.lblColor2.BackColor = SystemColors.ActiveCaptionText;
            this.lblColor2.BorderStyle = BorderStyle.Fixed3D;
            this.lblColor2.ImeMode = ImeMode.NoControl;
            this.lblColor2.Location = new Point(503, 48);
            this.lblColor2.Name = "lblColor2";
            this.lblColor2.Size = new Size(20, 20);
            this.lblColor2.TabIndex = 5;
            this.lblColor2.Click += this.lblColor2_Click;
            this.pnlImage.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnlImage.Location = new Point(42, 19);
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new Size(481, 21);
            this.pnlImage.TabIndex = 6;
            this.pnlImage.MouseClick += this.pnlImage_MouseClick;
            this.radCustom.AutoSize = true;
            this.radCustom.ImeMode = ImeMode.NoControl;
            this.radCustom.Location = new Point(23, 23);
            this.radCustom.Name = "radCustom";
            this.radCustom.Size = new Size(14, 13);
            this.radCustom.TabIndex = 165;
            this.radCustom.UseVisualStyleBackColor = true;
            this.radCustom.CheckedChanged += this.radioButton_CheckedChanged;
            this.radHeat.AutoSize = true;
            this.radHeat.Checked = true;
            this.radHeat.ImeMode = ImeMode.NoControl;
            this.radHeat.Location = new Point(12, 4);
            this.radHeat.Name = "radHeat";
            this.radHeat.Size = new Size(14, 13);
            this.radHeat.TabIndex = 167;
            this.radHeat.TabStop = true;
            this.radHeat.UseVisualStyleBackColor = true;
            this.radHeat.CheckedChanged += this.radioButton_CheckedChanged;
            this.pnlHeatmap.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnlHeatmap.Location = new Point(42, 21);
            this.pnlHeatmap.Name = "pnlHeatmap";
            this.pnlHeatmap.Size = new Size(481, 21);
            this.pnlHeatmap.TabIndex = 166;
            this.pnlHeatmap.MouseClick += this.pnlHeatmap_MouseClick;
            this.radIntensity.AutoSize = true;
            this.radIntensity.ImeMode = ImeMode.NoControl;
            this.radIntensity.Location = new Point(12, 4);
            this.radIntensity.Name = "radIntensity";
            this.radIntensity.Size = new Size(14, 13);
            this.radIntensity.TabIndex = 169;
            this.radIntensity.UseVisualStyleBackColor = true;
            this.radIntensity.CheckedChanged += this.radioButton_CheckedChanged;
            this.pnlIntensity.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnlIntensity.Location = new Point(42, 50);
            this.pnlIntensity.Name = "pnlIntensity";
            this.pnlIntensity.Size = new Size(481, 21);
            this.pnlIntensity.TabIndex = 168;
            this.pnlIntensity.MouseClick += this.pnlIntensity_MouseClick;
            this.numPosition3.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            NumericUpDown numericUpDown = this.numPosition3;
            Decimal value = new Decimal(new int[]
            {
                40,
                0,
                0,
                0
            });
            numericUpDown.Value = value;
            this.numPosition3.Location = new Point(218, 48);
            this.numPosition3.Name = "numPosition3";
            this.numPosition3.Size = new Size(43, 21);
            this.numPosition3.TabIndex = 174;
            this.numPosition3.ValueChanged += this._ValueChanged;
            this.lblColor3.BackColor = Color.Red;
            this.lblColor3.BorderStyle = BorderStyle.Fixed3D;
            this.lblColor3.ImeMode = ImeMode.NoControl;
            this.lblColor3.Location = new Point(192, 48);
            this.lblColor3.Name = "lblColor3";
            this.lblColor3.Size = new Size(20, 20);
            this.lblColor3.TabIndex = 172;
            this.lblColor3.Click += this.lblColor3_Click;
            this.numPosition4.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            NumericUpDown numericUpDown2 = this.numPosition4;
            value = new Decimal(new int[]
            {
                70,
                0,
                0,
                0
            });
            numericUpDown2.Value = value;
            this.numPosition4.Location = new Point(377, 48);
            this.numPosition4.Name = "numPosition4";
            this.numPosition4.Size = new Size(43, 21);
            this.numPosition4.TabIndex = 177;
            this.numPosition4.ValueChanged += this._ValueChanged;
            this.lblColor4.BackColor = Color.Blue;
            this.lblColor4.BorderStyle = BorderStyle.Fixed3D;
            this.lblColor4.ImeMode = ImeMode.NoControl;
            this.lblColor4.Location = new Point(352, 48);
            this.lblColor4.Name = "lblColor4";
            this.lblColor4.Size = new Size(20, 20);
            this.lblColor4.TabIndex = 175;
            this.lblColor4.Click += this.lblColor4_Click;
            this.chkColor3.AutoSize = true;
            this.chkColor3.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkColor3.ImeMode = ImeMode.NoControl;
            this.chkColor3.Location = new Point(128, 51);
            this.chkColor3.Name = "chkColor3";
            this.chkColor3.Size = new Size(62, 17);
            this.chkColor3.TabIndex = 178;
            this.chkColor3.Text = "Color 2:";
            this.chkColor3.UseVisualStyleBackColor = true;
            this.chkColor3.CheckedChanged += this._CheckedChanged;
            this.chkColor4.AutoSize = true;
            this.chkColor4.Font = new Font("Calibri", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkColor4.ImeMode = ImeMode.NoControl;
            this.chkColor4.Location = new Point(288, 51);
            this.chkColor4.Name = "chkColor4";
            this.chkColor4.Size = new Size(62, 17);
            this.chkColor4.TabIndex = 179;
            this.chkColor4.Text = "Color 3:";
            this.chkColor4.UseVisualStyleBackColor = true;
            this.chkColor4.CheckedChanged += this._CheckedChanged;
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.FlatStyle = FlatStyle.Flat;
            this.cmdCancel.Font = new Font("Calibri", 8.25f);
            this.cmdCancel.ForeColor = SystemColors.Control;
            Image image = (Image)componentResourceManager.GetObject("cmdCancel.Image");
            this.cmdCancel.Image = image;
            this.cmdCancel.ImeMode = ImeMode.NoControl;
            this.cmdCancel.Location = new Point(479, 198);
            this.cmdCancel.MaximumSize = new Size(80, 24);
            this.cmdCancel.MinimumSize = new Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 164;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += this.cmdCancel_Click;
            this.cmdOK.AutoSize = true;
            this.cmdOK.FlatStyle = FlatStyle.Flat;
            this.cmdOK.Font = new Font("Calibri", 8.25f);
            this.cmdOK.ForeColor = SystemColors.Control;
            image = (Image)componentResourceManager.GetObject("cmdOK.Image");
            this.cmdOK.Image = image;
            this.cmdOK.ImeMode = ImeMode.NoControl;
            this.cmdOK.Location = new Point(393, 198);
            this.cmdOK.MaximumSize = new Size(80, 24);
            this.cmdOK.MinimumSize = new Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 163;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdOK.Click += this.cmdOK_Click;
            this.grpPredefGradient.BackColor = Color.Transparent;
            this.grpPredefGradient.CaptionBackColor = Color.FromArgb(53, 56, 56);
            this.grpPredefGradient.CaptionForeColor = SystemColors.Control;
            this.grpPredefGradient.CaptionText = "Predefined Gradient";
            this.grpPredefGradient.Controls.Add(this.panel2);
            this.grpPredefGradient.Controls.Add(this.panel1);
            this.grpPredefGradient.Controls.Add(this.pnlHeatmap);
            this.grpPredefGradient.Controls.Add(this.pnlIntensity);
            this.grpPredefGradient.ForeColor = Color.Gray;
            this.grpPredefGradient.GroupBorderColor = FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpPredefGradient.Location = new Point(18, 12);
            this.grpPredefGradient.MinimumSize = new Size(20, 20);
            this.grpPredefGradient.Name = "grpPredefGradient";
            this.grpPredefGradient.Size = new Size(541, 90);
            this.grpPredefGradient.TabIndex = 180;
            this.panel2.Controls.Add(this.radHeat);
            this.panel2.Location = new Point(11, 21);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(29, 22);
            this.panel2.TabIndex = 171;
            this.panel1.Controls.Add(this.radIntensity);
            this.panel1.Location = new Point(11, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(29, 21);
            this.panel1.TabIndex = 170;
            this.fX64_GroupBox1.BackColor = Color.Transparent;
            this.fX64_GroupBox1.CaptionBackColor = Color.FromArgb(53, 56, 56);
            this.fX64_GroupBox1.CaptionForeColor = SystemColors.Control;
            this.fX64_GroupBox1.CaptionText = "Custom Gradient";
            this.fX64_GroupBox1.Controls.Add(this.label3);
            this.fX64_GroupBox1.Controls.Add(this.lblColor1);
            this.fX64_GroupBox1.Controls.Add(this.chkColor4);
            this.fX64_GroupBox1.Controls.Add(this.label4);
            this.fX64_GroupBox1.Controls.Add(this.chkColor3);
            this.fX64_GroupBox1.Controls.Add(this.lblColor2);
            this.fX64_GroupBox1.Controls.Add(this.numPosition4);
            this.fX64_GroupBox1.Controls.Add(this.pnlImage);
            this.fX64_GroupBox1.Controls.Add(this.lblColor4);
            this.fX64_GroupBox1.Controls.Add(this.radCustom);
            this.fX64_GroupBox1.Controls.Add(this.numPosition3);
            this.fX64_GroupBox1.Controls.Add(this.lblColor3);
            this.fX64_GroupBox1.ForeColor = Color.Gray;
            this.fX64_GroupBox1.GroupBorderColor = FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.fX64_GroupBox1.Location = new Point(18, 108);
            this.fX64_GroupBox1.MinimumSize = new Size(20, 20);
            this.fX64_GroupBox1.Name = "fX64_GroupBox1";
            this.fX64_GroupBox1.Size = new Size(541, 82);
            this.fX64_GroupBox1.TabIndex = 181;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Inherit;
            base.ClientSize = new Size(577, 240);
            base.Controls.Add(this.fX64_GroupBox1);
            base.Controls.Add(this.grpPredefGradient);
            base.Controls.Add(this.cmdCancel);
            base.Controls.Add(this.cmdOK);
            this.ForeColor = SystemColors.Control;
            base.Name = "frmGradientMixer";
            base.Opacity = 0.9999999999999999;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Gradient Mixer";
            base.Load += this.frmGradientMixer_Load;
            ((ISupportInitialize)this.numPosition3).EndInit();
            ((ISupportInitialize)this.numPosition4).EndInit();
            this.grpPredefGradient.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.fX64_GroupBox1.ResumeLayout(false);
            this.fX64_GroupBox1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Holds the custom gradient last built by CreateGradient, with c2 in its top row. It is
        /// null until the first build, and cmdOK_Click passes it on when the custom option is
        /// chosen.
        /// </summary>
        public Bitmap Gradient
        {
            get
            {
                return this._gradient;
            }
            set
            {
                this._gradient = value;
            }
        }

        private Bitmap _gradient;
        /// <summary>
        /// End colour at position 0 of the custom gradient.
        /// </summary>
        private Color c1 = Color.Black;

        /// <summary>
        /// End colour at position 1.
        /// </summary>
        private Color c2 = Color.White;

        /// <summary>
        /// Middle stop placed at numPosition3 percent, used only while chkColor3 is checked.
        /// </summary>
        private Color c3 = Color.Green;

        /// <summary>
        /// Middle stop placed at numPosition4 percent, used only while chkColor4 is checked.
        /// </summary>
        private Color c4 = Color.Yellow;

        /// <summary>
        /// Result for the caller to read after DialogResult.OK. It is assigned only in cmdOK_Click.
        /// </summary>
        public PlotValueGradient returnSettings;

        private IContainer components;

        private ColorDialog dlgColor;

        private Label lblColor1;

        private Label label3;

        private Label label4;

        private Label lblColor2;

        private Panel pnlImage;

        private FX64_ButtonMiddle cmdOK;

        private FX64_ButtonMiddle cmdCancel;

        private FX64_RadioButton radCustom;

        private FX64_RadioButton radHeat;

        private Panel pnlHeatmap;

        private FX64_RadioButton radIntensity;

        private Panel pnlIntensity;

        private NumericUpDown numPosition3;

        private Label lblColor3;

        private NumericUpDown numPosition4;

        private Label lblColor4;

        private FX64_CheckBox chkColor3;

        private FX64_CheckBox chkColor4;

        private FX64_GroupBox grpPredefGradient;

        private FX64_GroupBox fX64_GroupBox1;

        private Panel panel2;

        private Panel panel1;
    }
}
