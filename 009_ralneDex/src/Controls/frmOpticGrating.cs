/*
 * Builds an editor window for one grating face: a type list and five numeric inputs laid out in
 * code. The controls are filled from the face's attributes and written back to them whenever the
 * type changes or focus leaves a numeric box. InventorObject holds the face that SaveValues writes
 * to, and the window position is kept in the app settings. A small serializable type describes one
 * diffraction order with its share of the light.
 */
namespace ralneDex.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Inventor;
    using ralneDex.FX64_Controls;

    /// <summary>
    /// Editor of a grating face (from the classic browser): grating type, groove densities,
    /// transmission/reflection percent and the highest diffraction orders, each stored at once as
    /// the face attribute the simulation reads (FX64_LightSimClass.GetFaceOpticAttributes).
    /// </summary>
    public partial class frmOpticGrating : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings, FX64_IInventorObjectReference
    {
        public enum eGratingTypeEnum
        {
            None,
            Reflection,
            Transmission
        }

        /// <summary>
        /// The stored attribute text as the type; an unknown or empty text is None.
        /// </summary>
        public static eGratingTypeEnum ParseGratingType(string value)
        {
            // Enum.TryParse ignores case and also accepts numbers, so IsDefined is needed:
            // "reflection" gives Reflection, "7" parses but is not defined and gives None, and an
            // empty text fails to parse and gives None.
            eGratingTypeEnum type;
            return Enum.TryParse(value, true, out type) && Enum.IsDefined(typeof(eGratingTypeEnum), type) ? type : eGratingTypeEnum.None;
        }

        private bool bInitializingValues;
        private readonly ComboBox cmbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly FX64_NumericBox numGrooveDensityX = new FX64_NumericBox();
        private readonly FX64_NumericBox numGrooveDensityY = new FX64_NumericBox();
        private readonly FX64_NumericBox numPercent = new FX64_NumericBox();
        private readonly FX64_NumericBox numMaxOrderX = new FX64_NumericBox();
        private readonly FX64_NumericBox numMaxOrderY = new FX64_NumericBox();
        /// <summary>
        /// labels[i] names the input at the same index; InitializeLanguage fills them in that
        /// order.
        /// </summary>
        private readonly Label[] labels = new Label[6];

        /// <summary>
        /// The face SaveValues writes to; it is set from the constructor's argument.
        /// </summary>
        public object InventorObject { get; set; }

        public frmOpticGrating(FaceProxy Data)
        {
            Control[] inputs = { cmbType, numGrooveDensityX, numGrooveDensityY, numPercent, numMaxOrderX, numMaxOrderY };
            for (int i = 0; i < inputs.Length; i++)
            {
                // Rows are 28 pixels apart; with six inputs the client height is 10 + 6 × 28 + 6 =
                // 184.
                labels[i] = new Label { Location = new System.Drawing.Point(10, 14 + i * 28), AutoSize = true };
                inputs[i].Location = new System.Drawing.Point(200, 10 + i * 28);
                inputs[i].Width = 120;
                Controls.Add(labels[i]);
                Controls.Add(inputs[i]);
            }
            // The items are the enum values themselves, so SelectedItem can be set from and read
            // back as an eGratingTypeEnum.
            cmbType.Items.AddRange(new object[] { eGratingTypeEnum.None, eGratingTypeEnum.Reflection, eGratingTypeEnum.Transmission });
            ClientSize = new Size(335, 10 + inputs.Length * 28 + 6);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            ForeColor = FX64_Utility.ForeColor;

            InventorObject = Data;
            DisplayDataInControl(Data);
            // The handlers are attached after the values are shown, so loading stores nothing
            // back.
            cmbType.SelectedIndexChanged += (s, e) => SaveValues();
            foreach (FX64_NumericBox box in new[] { numGrooveDensityX, numGrooveDensityY, numPercent, numMaxOrderX, numMaxOrderY })
                box.Leave += (s, e) => SaveValues();
        }

        public void InitializeLanguage()
        {
            bool german = FX64_Utility.Language == "Deutsch";
            Text = german ? "Gitter" : "Grating";
            string[] texts = german
                ? new[] { "Gittertyp", "Linien pro mm (X)", "Linien pro mm (Y)", "Transmission / Reflexion [%]", "Höchste Ordnung X (-1: alle)", "Höchste Ordnung Y (-1: alle)" }
                : new[] { "Grating type", "Grooves per mm (X)", "Grooves per mm (Y)", "Transmission / reflection [%]", "Highest order X (-1: all)", "Highest order Y (-1: all)" };
            for (int i = 0; i < labels.Length; i++) labels[i].Text = texts[i];
        }

        public void SaveSettings()
        {
            AppSettings _set = new AppSettings() { Settings = { frmOpticGrating = this.Location } };
            _set.Save();
        }

        public void LoadSettings()
        {
            AppSettings _set = new AppSettings();
            this.Location = AppSettings.ValidateLocation(_set.Settings.frmOpticGrating);
        }

        private void DisplayDataInControl(FaceProxy Data)
        {
            // While the flag is set SaveValues writes nothing, so filling the controls does not
            // store them back.
            bInitializingValues = true;
            eGratingTypeEnum type = ParseGratingType(Data.GetAttribute<string>("GratingType", "None"));
            cmbType.SelectedItem = type;
            numGrooveDensityX.Value = Data.GetAttribute<double>("GrooveDensityX", 0);
            numGrooveDensityY.Value = Data.GetAttribute<double>("GrooveDensityY", 0);
            // One input serves both percent attributes: a Reflection grating shows
            // ReflectionPercent, while None and Transmission show TransmissionPercent; each is 100
            // when missing.
            numPercent.Value = Data.GetAttribute<double>(type == eGratingTypeEnum.Reflection ? "ReflectionPercent" : "TransmissionPercent", 100);
            // -1, which is also the default when unset, stands for all orders, as the labels say.
            numMaxOrderX.Value = Data.GetAttribute<int>("LimitDiffractionOrdersX", -1);
            numMaxOrderY.Value = Data.GetAttribute<int>("LimitDiffractionOrdersY", -1);
            bInitializingValues = false;
        }

        private void SaveValues()
        {
            if (bInitializingValues || !(InventorObject is FaceProxy face)) return;
            // An empty selection counts as None.
            eGratingTypeEnum type = cmbType.SelectedItem is eGratingTypeEnum t ? t : eGratingTypeEnum.None;
            face.SetAttribute("GratingType", type.ToString(), ValueTypeEnum.kStringType);
            face.SetAttribute("GrooveDensityX", numGrooveDensityX.Value, ValueTypeEnum.kDoubleType);
            face.SetAttribute("GrooveDensityY", numGrooveDensityY.Value, ValueTypeEnum.kDoubleType);
            // The percent goes to the attribute of the current type, so changing the type from
            // Transmission to Reflection copies the shown value to ReflectionPercent and leaves
            // TransmissionPercent as it was.
            face.SetAttribute(type == eGratingTypeEnum.Reflection ? "ReflectionPercent" : "TransmissionPercent", numPercent.Value, ValueTypeEnum.kDoubleType);
            // The orders are cast to int, so 2.7 is stored as 2.
            face.SetAttribute("LimitDiffractionOrdersX", (int)numMaxOrderX.Value, ValueTypeEnum.kIntegerType);
            face.SetAttribute("LimitDiffractionOrdersY", (int)numMaxOrderY.Value, ValueTypeEnum.kIntegerType);
        }
    }

    /// <summary>
    /// One diffraction order of a grating face with its share of the light in percent (Intensity) (stored
    /// as a list in the face attributes "DiffractionOrdersX/Y").
    /// </summary>
    [Serializable()]
    public class DiffractionOrder
    {
        public int Order { get; set; }
        public double Intensity { get; set; }
    }
}
