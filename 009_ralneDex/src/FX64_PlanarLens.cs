/*
 * Holds the edit panel for a round plane-parallel plate, with two numeric boxes for thickness and
 * diameter backed by two FX64_Parameter objects in one list. The constructor builds the label and
 * boxes, applies language and style, then fills the boxes from the parameter defaults. It does
 * this while bSettingValues is true, so the box handlers neither copy values nor raise events
 * during setup. After that, an edit in either box copies both boxes into the parameters and raises
 * ParamsChangedEventHandler. Reading ControlParameters also copies both boxes first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.Templates;

namespace ralneDex
{
    /// <summary>
    /// Parameter panel of the plate ("Plate" in the content center): a round plane-parallel plate,
    /// thickness "distance" and "diameter" (model parameters of the template Plate.ipt).
    /// </summary>
    [Serializable()]
    public class FX64_PlanarLens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        /// <summary>
        /// ResetToDefault writes the same defaults, 0.5 and 2.5, again, so a new default has to
        /// change both places.
        /// </summary>
        FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2.5);
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        public FX64_NumericBox txtDistance;
        public FX64_NumericBox txtDiameter;
        public Label lblDimensions;
        public bool bSettingValues { get; set; }
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        public FX64_PlanarLens()
        {
            // Guards the TextChanged handlers while the boxes are filled below; the last line of
            // the constructor clears it.
            bSettingValues = true;
            lblDimensions = new Label { AutoSize = true, BackColor = Color.Transparent, Location = new Point(130, 0) };
            txtDistance = NewBox("txtDistance", new Point(180, 160));
            txtDiameter = NewBox("txtDiameter", new Point(340, 90));
            Controls.AddRange(new Control[] { lblDimensions, txtDistance, txtDiameter });
            Size = MaximumSize = new Size(396, 220);
            Font = new Font("Calibri", 8.25F);
            BackgroundImage = Properties.Resources.GlasPlate;
            InitializeLanguage();
            SetStyleToControl();
            _controlParameters.Add(_modelDistance);
            _controlParameters.Add(_modelDiameter);
            txtDistance.Value = _modelDistance.Value;
            txtDiameter.Value = _modelDiameter.Value;
            bSettingValues = false;
        }

        private FX64_NumericBox NewBox(string name, Point location)
        {
            var box = new FX64_NumericBox { Name = name, Location = location, Size = new Size(40, 21), BorderStyle = BorderStyle.FixedSingle, TextAlign = HorizontalAlignment.Center, ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero };
            // One handler serves both boxes and copies both values, not only the edited one, so
            // after any edit both parameters match their boxes; the edited box is passed as
            // sender.
            box.TextChanged += (s, e) =>
            {
                if (bSettingValues) return;
                _modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                ParamsChangedEventHandler?.Invoke(box);
            };
            return box;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Copies the boxes on every read, so the returned list holds what the boxes show
                // at that moment.
                _modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                return _controlParameters;
            }
            set { _controlParameters = value; }
        }

        public void ResetToDefault()
        {
            // Restores the constructor defaults in both the boxes and the parameters.
            txtDistance.Value = _modelDistance.Value = 0.5;
            txtDiameter.Value = _modelDiameter.Value = 2.5;
        }

        public void SetStyleToControl()
        {
            ForeColor = FX64_Utility.ForeColor;
            BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            // Labels keep their transparent background so the background image shows through;
            // every other child takes the panel colour.
            foreach (Control c in Controls) { c.ForeColor = ForeColor; if (!(c is Label)) c.BackColor = BackColor; }
            Invalidate();
        }

        public void InitializeLanguage()
        {
            string unit = UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit);
            // Only the exact language string "Deutsch" selects the German text; any other value
            // gives English.
            lblDimensions.Text = FX64_Utility.Language == "Deutsch" ? string.Format("*Maße in {0}", unit) : string.Format("*Dimensions in {0}", unit);
        }
    }
}
