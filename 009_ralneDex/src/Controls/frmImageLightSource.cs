/*
 * Builds an editor window for one image light source occurrence: four numeric inputs and three
 * distribution buttons laid out in code. It fills them from an FX64_LightSourceImage made from the
 * occurrence and from the occurrence's stored distribution attribute. Once loading is done,
 * leaving a numeric box or picking another distribution stores the form's values through that
 * light source object and sets LightSourcesChanged.
 */
namespace ralneDex.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Inventor;
    using ralneDex.FX64_Controls;

    /// <summary>
    /// Editor of an image light source (from the classic browser): intensity, deviation angles,
    /// ray multiplier and ray distribution, each stored at once on the occurrence through
    /// FX64_LightSourceImage.SaveDataToOccurrence.
    /// </summary>
    public class frmImageLightSource : FX64_WindowsForm, FX64_ILocalizable
    {
        internal readonly FX64_NumericBox numIntensityWatt = new FX64_NumericBox();
        internal readonly FX64_NumericBox numAngleX = new FX64_NumericBox();
        internal readonly FX64_NumericBox numAngleY = new FX64_NumericBox();
        internal readonly FX64_NumericBox numRayMultiplier = new FX64_NumericBox { IsInteger = true };
        internal readonly RadioButton radLambertian = new RadioButton { AutoSize = true };
        internal readonly RadioButton radIsotropic = new RadioButton { AutoSize = true };
        internal readonly RadioButton radGaussian = new RadioButton { AutoSize = true };
        /// <summary>
        /// labels[i] names inputs[i]; InitializeLanguage fills them in the same order.
        /// </summary>
        private readonly Label[] labels = new Label[4];
        private readonly FX64_LightSourceImage lightSource;
        /// <summary>
        /// Starts true, so SaveValues writes nothing until the constructor has loaded every value.
        /// </summary>
        private bool bInitializingValues = true;

        public frmImageLightSource(ComponentOccurrence Data)
        {
            Control[] inputs = { numIntensityWatt, numAngleX, numAngleY, numRayMultiplier };
            for (int i = 0; i < inputs.Length; i++)
            {
                // Rows are 28 pixels apart: the labels sit at y 14, 42, 70 and 98, and the inputs
                // sit 4 pixels higher at x 200.
                labels[i] = new Label { Location = new System.Drawing.Point(10, 14 + i * 28), AutoSize = true };
                inputs[i].Location = new System.Drawing.Point(200, 10 + i * 28);
                inputs[i].Width = 120;
                Controls.Add(labels[i]);
                Controls.Add(inputs[i]);
            }
            RadioButton[] distributions = { radLambertian, radIsotropic, radGaussian };
            for (int i = 0; i < distributions.Length; i++)
            {
                // The buttons share one row below the inputs at y 14 + 4 × 28 = 126, at x 10, 115
                // and 220; the client height adds 30 for that row, giving 156.
                distributions[i].Location = new System.Drawing.Point(10 + i * 105, 14 + inputs.Length * 28);
                Controls.Add(distributions[i]);
            }
            ClientSize = new Size(335, 14 + inputs.Length * 28 + 30);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            ForeColor = FX64_Utility.ForeColor;

            lightSource = new FX64_LightSourceImage(Data);
            numIntensityWatt.Value = lightSource.Intensity;
            numAngleX.Value = lightSource.DeviationAngleX;
            numAngleY.Value = lightSource.DeviationAngleY;
            numRayMultiplier.Value = lightSource.RayMultiplier;
            // The distribution as SaveDataToOccurrence stores it; anything else is Lambertian.
            string dirType = FX64_Utility.GetAttribute(Data.AttributeSets, "FX64_LightSource_DirType", "LAMBERTIAN");
            // The comparisons are exact and case-sensitive, so a stored "gaussian" falls through
            // to Lambertian.
            radIsotropic.Checked = dirType == "ISOTROPIC";
            radGaussian.Checked = dirType == "GAUSSIAN";
            radLambertian.Checked = !radIsotropic.Checked && !radGaussian.Checked;
            bInitializingValues = false;

            // Numbers are stored when focus leaves a box.
            foreach (FX64_NumericBox box in inputs)
                box.Leave += (s, e) => SaveValues();
            foreach (RadioButton radio in distributions)
                radio.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) SaveValues(); };
        }

        public void InitializeLanguage()
        {
            // Any language other than exactly "Deutsch" gets the English texts.
            bool german = FX64_Utility.Language == "Deutsch";
            Text = german ? "Bildlichtquelle" : "Image light source";
            string[] texts = german
                ? new[] { "Leistung [W]", "Abweichung X [°]", "Abweichung Y [°]", "Strahlen pro Pixel" }
                : new[] { "Power [W]", "Deviation X [°]", "Deviation Y [°]", "Rays per pixel" };
            for (int i = 0; i < labels.Length; i++) labels[i].Text = texts[i];
            radLambertian.Text = "Lambert";
            radIsotropic.Text = german ? "Isotrop" : "Isotropic";
            radGaussian.Text = german ? "Gauß" : "Gaussian";
        }

        private void SaveValues()
        {
            if (bInitializingValues) return;
            // The whole form is handed over, so what is stored is what the controls hold at this
            // moment.
            lightSource.SaveDataToOccurrence(this);
            FX64_Utility.LambdaSpectApplication.LightSourcesChanged = true;
        }
    }
}
