using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OpticData;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// Adds a glass to a catalogue of the glass database (Data\Glass\&lt;manufacturer&gt;.xml) or
    /// edits one there: name, nd, vd and the Sellmeier coefficients. OK writes the catalogue file
    /// and reloads the glass database, so the material dialog lists the glass at once.
    /// </summary>
    public class frmGlassDefinition : FX64_WindowsForm
    {
        private readonly TextBox txtName = new TextBox(), txtManufacturer = new TextBox();
        private readonly FX64_Controls.FX64_NumericBox[] numbers = new FX64_Controls.FX64_NumericBox[8];
        private static readonly string[] captions = { "nd", "vd", "B1", "B2", "B3", "C1", "C2", "C3" };
        private readonly string originalName;

        public frmGlassDefinition() : this(null, "Custom") { }

        public frmGlassDefinition(Glass glass, string manufacturer)
        {
            Text = FX64_Utility.Language == "Deutsch" ? "Glasdefinition" : "Glass definition";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(300, 360);
            AddRow(0, FX64_Utility.Language == "Deutsch" ? "Hersteller" : "Manufacturer", txtManufacturer);
            AddRow(1, "Name", txtName);
            for (int i = 0; i < numbers.Length; i++)
            {
                numbers[i] = new FX64_Controls.FX64_NumericBox { IsInteger = false, Precision = 8 };
                AddRow(i + 2, captions[i], numbers[i]);
            }
            var ok = new Button { Text = "OK", Location = new Point(120, 320), Size = new Size(80, 25) };
            var cancel = new Button { Text = FX64_Utility.Language == "Deutsch" ? "Abbrechen" : "Cancel", Location = new Point(210, 320), Size = new Size(80, 25), DialogResult = DialogResult.Cancel };
            ok.Click += cmdOK_Click;
            Controls.Add(ok); Controls.Add(cancel);
            AcceptButton = ok; CancelButton = cancel;

            txtManufacturer.Text = string.IsNullOrEmpty(manufacturer) || manufacturer == "All" || manufacturer == "Alle" ? "Custom" : manufacturer;
            if (glass != null)
            {
                originalName = glass.Name;
                txtName.Text = glass.Name;
                Sellmeier s = glass.Dispersion_Sellmeier ?? new Sellmeier();
                double[] values = { glass.RefIndex_nd, glass.Abbe_vd, s.B1, s.B2, s.B3, s.C1, s.C2, s.C3 };
                for (int i = 0; i < values.Length; i++) numbers[i].Value = values[i];
            }
        }

        private void AddRow(int row, string caption, Control box)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, 13 + row * 30), AutoSize = true });
            box.Location = new Point(120, 10 + row * 30);
            box.Size = new Size(170, 21);
            Controls.Add(box);
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == "" || txtManufacturer.Text.Trim() == "" || numbers[0].Value <= 1)
            {
                MessageBox.Show(this, FX64_Utility.Language == "Deutsch" ? "Name, Hersteller und nd > 1 angeben." : "Give a name, a manufacturer and nd > 1.", "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string file = Path.Combine(FX64_Utility.SystemFolder, "Data\\Glass", txtManufacturer.Text.Trim() + ".xml");
            List<Glass> glasses = (File.Exists(file) ? FX64_Serialization.readXML<List<Glass>>(file) : null) ?? new List<Glass>();
            glasses.RemoveAll(g => g.Name == (originalName ?? txtName.Text.Trim()) || g.Name == txtName.Text.Trim());
            var sellmeier = new Sellmeier { B1 = numbers[2].Value, B2 = numbers[3].Value, B3 = numbers[4].Value, C1 = numbers[5].Value, C2 = numbers[6].Value, C3 = numbers[7].Value };
            // Without Sellmeier coefficients the glass keeps the typed nd as its one sample.
            var samples = new List<RefractiveIndex>();
            if (sellmeier.B1 == 0 || sellmeier.C1 == 0) samples.Add(new RefractiveIndex(Wavelengths.d, numbers[0].Value));
            glasses.Add(new Glass(txtName.Text.Trim(), numbers[1].Value, 0, sellmeier.B1 == 0 ? null : sellmeier, null, new List<Transmission>(), samples));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            FX64_Serialization.writeXML(glasses, file);
            FX64_Utility.LoadGlassDataBases();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
