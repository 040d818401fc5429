/*
 * This dialog lets the user pick one of two built-in gradient images or mix a custom one, and
 * PlotValueGradient carries that choice as serialized byte arrays. The constructor restores
 * colors, stop checkboxes, stop positions and the radio choice from earlier settings. Load copies
 * the colors into the swatch labels and draws the custom gradient once. After that, every color,
 * checkbox or number change redraws it through CreateGradient, which stores a vertical 1x256 strip
 * in _gradient. OK packs the chosen bitmap and the current controls into a new PlotValueGradient
 * in returnSettings; Cancel leaves returnSettings null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ralneDex.FX64_Controls;
using System.Drawing.Drawing2D;
using ralneDex.Properties;

namespace ralneDex.Controls.DetectorControls
{
    /// <summary>
    /// Holds every value as a byte array from FX64_Serialization.writeByteArray, except the flags,
    /// index and percents. The parameterless constructor keeps the field defaults: the HeatSpectrum
    /// resource, black, white, green and red, index 1, and unchecked stops at 30 and 70.
    /// </summary>
    public class PlotValueGradient
    {
        private byte[] selectedImage = FX64_Serialization.writeByteArray<Bitmap>(Properties.Resources.HeatSpectrum);

        public byte[] SelectedImage
        {
            get { return selectedImage; }
            set { selectedImage = value; }
        }

        private bool color3Checked = false;

        public bool Color3Checked
        {
            get { return color3Checked; }
            set { color3Checked = value; }
        }

        private bool color4Checked = false;

        public bool Color4Checked
        {
            get { return color4Checked; }
            set { color4Checked = value; }
        }

        private double color3Percent = 30;

        public double Color3Percent
        {
            get { return color3Percent; }
            set { color3Percent = value; }
        }

        private double color4Percent = 70;

        public double Color4Percent
        {
            get { return color4Percent; }
            set { color4Percent = value; }
        }

        private byte[] lastColor1 = FX64_Serialization.writeByteArray<Color>(Color.Black);

        public byte[] LastColor1
        {
            get { return lastColor1; }
            set { lastColor1 = value; }
        }

        private byte[] lastColor2 = FX64_Serialization.writeByteArray<Color>(Color.White);

        public byte[] LastColor2
        {
            get { return lastColor2; }
            set { lastColor2 = value; }
        }

        private byte[] lastColor3 = FX64_Serialization.writeByteArray<Color>(Color.Green);

        public byte[] LastColor3
        {
            get { return lastColor3; }
            set { lastColor3 = value; }
        }

        private byte[] lastColor4 = FX64_Serialization.writeByteArray<Color>(Color.Red);

        public byte[] LastColor4
        {
            get { return lastColor4; }
            set { lastColor4 = value; }
        }

        /// <summary>
        /// 0 means custom, 1 heat and 2 intensity, matching the switch in the form constructor and
        /// cmdOK_Click; cmdOK_Click passes -1 when no radio is checked, and that switch ignores it.
        /// </summary>
        private int selectedCheckboxIndex = 1;

        public int SelectedCheckboxIndex
        {
            get { return selectedCheckboxIndex; }
            set { selectedCheckboxIndex = value; }
        }

        /// <summary>
        /// Serializes each bitmap and color on the way in; cmdOK_Click passes a null bitmap when no
        /// radio button is checked.
        /// </summary>
        public PlotValueGradient(
            Bitmap selectedImage,
            Color lastColor1,
            Color lastColor2,
            Color lastColor3,
            Color lastColor4,
            int selectedCheckboxIndex,
            bool color3Checked,
            bool color4Checked,
            double color3Percent,
            double color4Percent)
        {
            this.SelectedImage = FX64_Serialization.writeByteArray<Bitmap>(selectedImage);
            this.LastColor1 = FX64_Serialization.writeByteArray<Color>(lastColor1);
            this.LastColor2 = FX64_Serialization.writeByteArray<Color>(lastColor2);
            this.LastColor3 = FX64_Serialization.writeByteArray<Color>(lastColor3);
            this.LastColor4 = FX64_Serialization.writeByteArray<Color>(lastColor4);
            this.SelectedCheckboxIndex = selectedCheckboxIndex;
            this.Color3Checked = color3Checked;
            this.Color4Checked = color4Checked;
            this.Color3Percent = color3Percent;
            this.Color4Percent = color4Percent;
        }
        public PlotValueGradient()
        {
        }
    }
    public partial class frmGradientMixer : FX64_WindowsForm, FX64_ILocalizable
    {
        /// <summary>
        /// These are the working colors; they are only the defaults when no settings are passed in,
        /// and Load copies them into the swatch labels.
        /// </summary>
        private Color c1 = Color.Black, c2 = Color.White, c3 = Color.Green, c4 = Color.Yellow;
        private Bitmap _gradient = null;
        public Bitmap Gradient { get { return _gradient; } set { _gradient = value; } }
        /// <summary>
        /// Stays null unless OK is clicked, so a cancelled dialog returns nothing here.
        /// </summary>
        public PlotValueGradient returnSettings = null;

        public frmGradientMixer(PlotValueGradient originalSettings)
        {
            this.InitializeComponent();
            this.Opacity = 0;

            if (originalSettings != null)
            {
                // Each color is read in its own try, so one unreadable array falls back to white
                // without discarding the others.
                try
                {
                    c1 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor1);
                }
                catch
                {
                    c1 = Color.White;
                }
                try
                {
                    c2 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor2);
                }
                catch
                {
                    c2 = Color.White;
                }
                try
                {
                    c3 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor3);
                }
                catch
                {
                    c3 = Color.White;
                }
                try
                {
                    c4 = FX64_Serialization.readByteArray<Color>(originalSettings.LastColor4);
                }
                catch
                {
                    c4 = Color.White;
                }

                // Setting these controls fires _CheckedChanged and _ValueChanged, so
                // CreateGradient already runs here, before Load has set the label colors.
                this.chkColor3.Checked = originalSettings.Color3Checked;
                this.chkColor4.Checked = originalSettings.Color4Checked;

                // NumericUpDown throws if the value lies outside its Minimum and Maximum, which
                // the designer leaves at the defaults of 0 and 100; this call is not inside a try.
                this.numPosition3.Value = (decimal)originalSettings.Color3Percent;
                this.numPosition4.Value = (decimal)originalSettings.Color4Percent;

                // Checking a radio here runs radioButton_CheckedChanged, which unchecks the other
                // two, including radHeat, which the designer checks.
                switch (originalSettings.SelectedCheckboxIndex)
                {
                    case 0: this.radCustom.Checked = true; break;
                    case 1: this.radHeat.Checked = true; break;
                    case 2: this.radIntensity.Checked = true; break;
                    default: break;
                }

            }

            // The preview is turned a quarter turn, as CreateGradient does with its own strip
            // before showing it in pnlImage, so it fills the wide panel lengthwise.
            Bitmap heat = Properties.Resources.HeatSpectrum;
            heat.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.pnlHeatmap.BackgroundImage = heat;

            Bitmap intensity = Properties.Resources.HeatColorScale;
            intensity.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.pnlIntensity.BackgroundImage = intensity;
        }
        private void lblColor1_Click(object sender, EventArgs e)
        {
            // The gradient is redrawn even if the dialog is cancelled, in which case c1 and the
            // label stay unchanged.
            if (this.dlgColor.ShowDialog() == DialogResult.OK)
                this.lblColor1.BackColor = this.c1 = this.dlgColor.Color;
            this.CreateGradient();
        }
        private void lblColor2_Click(object sender, EventArgs e)
        {
            if (this.dlgColor.ShowDialog() == DialogResult.OK)
                this.lblColor2.BackColor = this.c2 = this.dlgColor.Color;

            this.CreateGradient();
        }

        /// <summary>
        /// Builds a ColorBlend from c1 at 0, any checked stops at value/100, and c2 at 1. The
        /// positions must rise in order, so when both stops are checked the lower one goes first.
        /// Example: stop 3 at 70 and stop 4 at 40 give colors c1, c4, c3, c2 at 0, 0.4, 0.7, 1.
        /// With only one stop checked, no ordering is needed.
        /// </summary>
        private void CreateGradient()
        {
            try
            {
                // A fresh strip is allocated on every call and replaces the previous _gradient
                // reference.
                this._gradient = new Bitmap(1, 256);

                using (Graphics g = Graphics.FromImage(this.Gradient))
                {
                    g.FillRectangle(Brushes.White, new Rectangle(0, 0, 1, 256));


                    // The brush runs down the 1x256 strip from its two end points, so c1 is at
                    // row 0 and c2 at row 255 before the flip below.
                    LinearGradientBrush br = new LinearGradientBrush(new Point(0, 0), new Point(0, 256), this.c1, this.c2);
                    ColorBlend blend = new ColorBlend();

                    List<Color> myList = new List<Color>() { this.c1 };
                    List<Single> positionList = new List<Single>() { 0f };

                    if (chkColor3.Checked && chkColor4.Checked)
                    {
                        // Equal positions take the else branch, so c3 and c4 share one position
                        // with c3 listed first.
                        if (numPosition3.Value > numPosition4.Value)
                        {
                            myList.Add(this.c4);
                            positionList.Add((float)((double)numPosition4.Value / 100));
                            myList.Add(this.c3);
                            positionList.Add((float)((double)numPosition3.Value / 100));
                        }
                        else
                        {
                            myList.Add(this.c3);
                            positionList.Add((float)((double)numPosition3.Value / 100));
                            myList.Add(this.c4);
                            positionList.Add((float)((double)numPosition4.Value / 100));
                        }
                    }
                    else
                    {
                        if (chkColor3.Checked)
                        {
                            myList.Add(this.c3);
                            positionList.Add((float)((double)numPosition3.Value / 100));
                        }
                        if (chkColor4.Checked)
                        {
                            myList.Add(this.c4);
                            positionList.Add((float)((double)numPosition4.Value / 100));
                        }
                    }

                    // The closing stop at 1 pairs with the 0 stop added first, giving the blend
                    // its full 0 to 1 range.
                    myList.Add(this.c2);
                    positionList.Add(1f);

                    blend.Colors = myList.ToArray();
                    blend.Positions = positionList.ToArray();
                    // InterpolationColors replaces the plain two-color blend given to the brush
                    // constructor, so the brush's end colors only matter through this array.
                    br.InterpolationColors = blend;

                    g.FillRectangle(br, new Rectangle(0, 0, 1, 256));
                    br.Dispose();

                    // After the half turn, the stored strip has c2 at row 0 and c1 at row 255;
                    // cmdOK_Click returns it in this orientation.
                    Gradient.RotateFlip(RotateFlipType.Rotate180FlipNone);

                    // The display copy is rotated separately so _gradient itself stays a 1x256
                    // vertical strip; the rotated 256x1 copy is stretched across pnlImage.
                    Bitmap t = (Bitmap)Gradient.Clone();
                    t.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    this.pnlImage.BackgroundImage = t;
                }
            }
            catch
            {
                // A failure is only logged, and _gradient may already point at the new strip from
                // before the failing step.
                FX64_Utility.Log("Exception in GradientMixer > CreateGradient");
            }
        }
        /// <summary>
        /// The colors are read from the swatch labels, not from c1 to c4; they match because each
        /// click handler sets both together and Load copies one into the other.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            Properties.Settings s = new Properties.Settings();

            Bitmap b = null;
            int chkNr = -1;

            // With no radio button checked, b stays null and the index stays -1.
            if (this.radCustom.Checked)
            {
                b = this.Gradient;
                chkNr = 0;
            }
            else if (this.radHeat.Checked)
            {
                b = Properties.Resources.HeatSpectrum;
                chkNr = 1;
            }
            else if (this.radIntensity.Checked)
            {
                b = Properties.Resources.HeatColorScale;
                chkNr = 2;
            }

            this.returnSettings = new PlotValueGradient(b,
                this.lblColor1.BackColor,
                this.lblColor2.BackColor,
                this.lblColor3.BackColor,
                this.lblColor4.BackColor,
                chkNr,
                this.chkColor3.Checked,
                this.chkColor4.Checked,
                (double)this.numPosition3.Value,
                (double)this.numPosition4.Value);

            // The result is set before Close so that a caller using ShowDialog sees OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Clicking a preview strip selects its radio button; the same pattern is used for the
        /// custom and intensity strips below.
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
                this.lblColor3.BackColor = this.c3 = this.dlgColor.Color;
            this.CreateGradient();
        }

        private void lblColor4_Click(object sender, EventArgs e)
        {
            if (this.dlgColor.ShowDialog() == DialogResult.OK)
                this.lblColor4.BackColor = this.c4 = this.dlgColor.Color;
            this.CreateGradient();
        }

        /// <summary>
        /// The designer wires both position boxes to this handler and both checkboxes to
        /// _CheckedChanged, so the custom strip redraws even when another gradient is selected.
        /// </summary>
        private void _ValueChanged(object sender, EventArgs e)
        {
            this.CreateGradient();
        }

        private void _CheckedChanged(object sender, EventArgs e)
        {
            this.CreateGradient();
        }

        /// <summary>
        /// CreateGradient runs here again so the first visible strip uses the final restored colors
        /// and stop settings.
        /// </summary>
        private void frmGradientMixer_Load(object sender, EventArgs e)
        {
            this.lblColor1.BackColor = this.c1;
            this.lblColor2.BackColor = this.c2;
            this.lblColor3.BackColor = this.c3;
            this.lblColor4.BackColor = this.c4;

            this.CreateGradient();
        }
        public void InitializeLanguage()
        {
            // Only "Deutsch" changes any text; any other language keeps the English designer
            // captions.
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
        /// The three radio buttons sit in different containers, panel2, panel1 and the custom group
        /// box, so WinForms does not make them exclusive on its own. This handler unchecks the
        /// other two. Each uncheck raises this event again with Checked false, and that call does
        /// nothing.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                if (sender == this.radCustom)
                {
                    this.radIntensity.Checked = false;
                    this.radHeat.Checked = false;
                }
                else if (sender == this.radHeat)
                {
                    this.radIntensity.Checked = false;
                    this.radCustom.Checked = false;
                }
                else if (sender == this.radIntensity)
                {
                    this.radCustom.Checked = false;
                    this.radHeat.Checked = false;
                }
            }
        }
    }
}
