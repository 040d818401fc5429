using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Inventor;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using TextBox = System.Windows.Forms.TextBox;
using ralneDex.FX64_Controls;
using ralneDex.Templates;

namespace ralneDex
{
    /// <summary>
    /// Parameter panel of the complex asphere ("Asphere_complex"): the even asphere
    /// z(r) = r² / (R0·(1 + √(1 − (1 + κ)·r²/R0²))) + a1·r² + a2·r⁴ + … + a8·r¹⁶ up to the
    /// height "Aperture", the user parameters Aperture, ConicConstant, R0 and a1…a8 of the template.
    /// RegenerateAsphere rebuilds the revolved profile of an inserted part from those parameters.
    /// </summary>
    [Serializable()]
    public class FX64_ComplexAspheric : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        public FX64_NumericBox numAperture, numKappa, numR0, numA1, numA2, numA3, numA4, numA5, numA6, numA7, numA8;
        public Label lblDimensions;
        private readonly FX64_NumericBox[] boxes;
        private readonly string[] names = { "Aperture", "ConicConstant", "R0", "a1", "a2", "a3", "a4", "a5", "a6", "a7", "a8" };
        private readonly double[] defaults = { 1.0, -1.0, 2.0, 0, 0, 0, 0, 0, 0, 0, 0 };
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        public bool bSettingValues { get; set; }
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        public FX64_ComplexAspheric()
        {
            bSettingValues = true;
            lblDimensions = new Label { AutoSize = true, BackColor = Color.Transparent, Location = new Point(10, 0) };
            Controls.Add(lblDimensions);
            boxes = new FX64_NumericBox[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                var label = new Label { Text = names[i], AutoSize = true, BackColor = Color.Transparent, Location = new Point(10 + (i / 6) * 190, 24 + (i % 6) * 30) };
                var box = new FX64_NumericBox { Name = "num" + names[i], Location = new Point(100 + (i / 6) * 190, 21 + (i % 6) * 30), Size = new Size(80, 21), BorderStyle = BorderStyle.FixedSingle, TextAlign = HorizontalAlignment.Center };
                box.ValueRestriction = i == 0 || i == 2 ? FX64_NumericBox.NumberValidationEnum.PositiveNonZero : FX64_NumericBox.NumberValidationEnum.AnyNumber;
                box.Value = defaults[i];
                box.TextChanged += (s, e) => { if (!bSettingValues) ParamsChangedEventHandler?.Invoke((Control)s); };
                boxes[i] = box;
                _controlParameters.Add(new FX64_Parameter(names[i], defaults[i]));
                Controls.Add(label);
                Controls.Add(box);
            }
            numAperture = boxes[0]; numKappa = boxes[1]; numR0 = boxes[2];
            numA1 = boxes[3]; numA2 = boxes[4]; numA3 = boxes[5]; numA4 = boxes[6];
            numA5 = boxes[7]; numA6 = boxes[8]; numA7 = boxes[9]; numA8 = boxes[10];
            Size = MaximumSize = new Size(396, 220);
            Font = new Font("Calibri", 8.25F);
            InitializeLanguage();
            SetStyleToControl();
            bSettingValues = false;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                for (int i = 0; i < boxes.Length && i < _controlParameters.Count; i++) _controlParameters[i].Value = boxes[i].Value;
                return _controlParameters;
            }
            set { _controlParameters = value; }
        }

        public void ResetToDefault()
        {
            for (int i = 0; i < boxes.Length; i++) boxes[i].Value = _controlParameters[i].Value = defaults[i];
        }

        public void SetStyleToControl()
        {
            ForeColor = FX64_Utility.ForeColor;
            BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            foreach (Control c in Controls) { c.ForeColor = ForeColor; if (!(c is Label)) c.BackColor = BackColor; }
            Invalidate();
        }

        public void InitializeLanguage()
        {
            string unit = UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit);
            lblDimensions.Text = FX64_Utility.Language == "Deutsch" ? string.Format("*Maße in {0}", unit) : string.Format("*Dimensions in {0}", unit);
        }

        /// <summary>The sag of the even asphere at height r.</summary>
        public static double Sag(double r, double R0, double kappa, double[] a)
        {
            double root = 1 - (1 + kappa) * r * r / (R0 * R0);
            if (root < 0) return double.NaN;
            double z = r * r / (R0 * (1 + Math.Sqrt(root)));
            for (int i = 0; i < a.Length; i++) z += a[i] * Math.Pow(r, 2 * (i + 1));
            return z;
        }

        internal static void RegenerateAsphere(ComponentOccurrence occ)
        {
            Transaction oTrans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "Regenerate Asphere");
            try
            {
                PartComponentDefinition compDef = occ.Definition as PartComponentDefinition;
                Func<string, double> par = n => Convert.ToDouble(compDef.Parameters[n].Value, CultureInfo.InvariantCulture);
                ObjectCollection revolvesToDelete = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                foreach (RevolveFeature revolve in compDef.Features.RevolveFeatures) revolvesToDelete.Add(revolve);
                compDef.DeleteObjects(revolvesToDelete);

                double aperture = par("Aperture"), R0 = par("R0"), kappa = par("ConicConstant");
                double[] a = new double[8];
                for (int i = 0; i < 8; i++) a[i] = par("a" + (i + 1));

                PlanarSketch sketch = compDef.Sketches.Add(compDef.WorkPlanes["XY Plane"]);
                ObjectCollection fitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                const int steps = 20;
                for (int i = 0; i <= steps; i++)
                {
                    double r = aperture * i / steps;
                    double z = Sag(r, R0, kappa, a);
                    if (double.IsNaN(z)) break;
                    fitPoints.Add(sketch.SketchPoints.Add(FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(-z, r)));
                }
                ObjectCollection profileFeatures = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                profileFeatures.Add(sketch.SketchSplines.Add(fitPoints, SplineFitMethodEnum.kSweetSplineFit));
                SketchPoint lower = sketch.SketchPoints.Add(FX64_Utility.InvApp.TransientGeometry.CreatePoint2d((fitPoints[fitPoints.Count] as SketchPoint).Geometry.X, 0), false);
                profileFeatures.Add(sketch.SketchLines.AddByTwoPoints(fitPoints[fitPoints.Count], lower));
                profileFeatures.Add(sketch.SketchLines.AddByTwoPoints(lower, fitPoints[1]));
                Profile profile = sketch.Profiles.AddForSolid(true, profileFeatures);
                compDef.Features.RevolveFeatures.AddFull(profile, profileFeatures[profileFeatures.Count], PartFeatureOperationEnum.kJoinOperation);
                oTrans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
                MessageBox.Show(Lang.Tr("An Error occurred during regeneration of the aspheric model!"), "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                oTrans.Abort();
            }
        }
    }
}
