/*
 * Tests drive the BrisaRo settings editor through reflection: they set its private controls, call
 * its private SaveSettings, and read the results back from BrisaRo.xml with FX64Serialization and
 * from the ini at FX64_Utility.CfgPath. Both files are copied when each test instance is built and
 * restored in Dispose, so a test can overwrite or delete them. Dialogs the form opens, such as the
 * printer dialog and message boxes, are answered by a Windows Forms timer started before the
 * click. Its Tick can only run on this thread while the click is being handled inside a message
 * loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RalmeNo;
using Xunit;

namespace Tests.PlotSuite
{
    /// <summary>The settings editor writes BrisaRo.xml and the ini beside the programs (bin): kept and restored.</summary>
    public class BrisaRoTests : IDisposable
    {
        /// <summary>
        /// Resolved against the base directory, the folder the test programs run from, which is
        /// where the editor reads and writes its file.
        /// </summary>
        static readonly string Settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrisaRo.xml");
        /// <summary>
        /// xUnit builds a new instance for each test, so this copy is taken before every test. Null
        /// records that the file did not exist, and Dispose then deletes it.
        /// </summary>
        readonly string savedSettings = File.Exists(Settings) ? File.ReadAllText(Settings) : null;
        readonly string savedIni = File.Exists(FX64_Utility.CfgPath) ? File.ReadAllText(FX64_Utility.CfgPath) : null;

        public void Dispose()
        {
            // Lets finalizers of objects the test left behind run before the files are rewritten
            // or deleted.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (savedSettings == null) File.Delete(Settings); else File.WriteAllText(Settings, savedSettings);
            if (savedIni == null) File.Delete(FX64_Utility.CfgPath); else File.WriteAllText(FX64_Utility.CfgPath, savedIni);
        }

        static T Field<T>(Form form, string name)
        {
            // GetField on the runtime type with NonPublic finds only fields declared on that type
            // itself, not private fields of base classes. A wrong name returns null and fails with
            // a NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static bool Save(Form form)
        {
            // SaveSettings takes no arguments and returns whether the settings were written, and
            // the tests assert on that result.
            return (bool)form.GetType().GetMethod("SaveSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
        }

        [Fact]
        public void SettingsSavedAreReadBackByTheAddInAndTheEditor()
        {
            // Deleting the file first makes the editor start from defaults, so each value checked
            // below comes from this test.
            if (File.Exists(Settings)) File.Delete(Settings);
            var form = new BrisaRo.frmMain(new string[0]);
            Field<CheckBox>(form, "chkCreatePDF").Checked = true;
            Field<RadioButton>(form, "radApplySuffix").Checked = true;
            Field<TextBox>(form, "txtLicPath").Text = "/opt/plot.lic";
            Assert.True(Save(form));

            var read = FX64Serialization.readXML<FX64AutoConverterSettings>(Settings);
            Assert.True(read.PdfSettings.Activated);
            Assert.Equal(FX64NamingRulesEnum.Suffix, read.NamingRule.NamingRule);
            // The licence path is not stored in the XML. It is read from section Licencing, key
            // LicenceFile, of the ini.
            Assert.Equal("/opt/plot.lic", FX64_Utility.getConfigKey("Licencing", "LicenceFile", FX64_Utility.CfgPath));

            var again = new BrisaRo.frmMain(new string[0]);
            Assert.True(Field<RadioButton>(again, "radApplySuffix").Checked);
            Assert.True(Field<CheckBox>(again, "chkCreatePDF").Checked);
        }

        /// <summary>Clicks a button of the main window and answers the printer dialog it opens (then closed as its OK or Close leaves it).</summary>
        static void ClickWithPrinterDialog(Form form, string button, Action<Form> answer)
        {
            // Checks every 200 ms for a form whose type is named frmPrinter. The timer stops
            // before calling answer, so the dialog is answered only once, and it is disposed when
            // PerformClick returns.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "frmPrinter");
                    if (dialog == null) return;
                    timer.Stop();
                    answer(dialog);
                    // If answer returned early, or its click left the dialog open, the dialog is
                    // closed so the button's click can finish.
                    if (dialog.Visible) dialog.Close();
                };
                timer.Start();
                Field<Button>(form, button).PerformClick();
            }
        }

        static string[] Row(ListView printers, int i)
        {
            return printers.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(c => c.Text).ToArray();
        }

        [Fact]
        public void PrinterButtons_AddA3FromThePrinterDialog_EditAndDelete_AreSaved()
        {
            // Starts from a single configuration marked active with no printers. After saving, the
            // printers are read back from CurrentConfiguration.
            var settings = new FX64AutoConverterSettings();
            settings.PlotterSettings.Configurations.PrinterConfigurations.Add(new FX64PrinterConfiguration { ConfigurationName = "Office", ActiveConfiguration = true });
            FX64Serialization.writeXML(settings, Settings);
            var form = new BrisaRo.frmMain(new string[0]);
            form.Show();
            Field<RadioButton>(form, "radPrinter").Checked = true;
            var printers = Field<ListView>(form, "lvwPrinters");

            // Add: the system's first printer (the PDF queue), its A3 paper for DIN A3 sheets, OK
            ClickWithPrinterDialog(form, "cmdAddPrinter", dialog =>
            {
                ListViewItem a3 = Field<ListView>(dialog, "lvwPrinterFormats").Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == "A3");
                // Without an A3 paper the dialog is closed unanswered, and the row assert below
                // fails.
                if (a3 == null) return;
                a3.Selected = true;
                Field<ListView>(dialog, "lvwDrawingFormats").Items.Cast<ListViewItem>().Single(i => i.Text == "DIN A3").Selected = true;
                Field<Button>(dialog, "cmdOK").PerformClick();
            });
            Assert.Equal(new[] { "PDF", "A3", "DIN A3" }, Row(printers, 0));

            // Edit: the dialog shows the printer as it is; OK keeps its formats
            printers.Items[0].Selected = true;
            ClickWithPrinterDialog(form, "cmdEditPrinter", dialog => Field<Button>(dialog, "cmdOK").PerformClick());
            Assert.Equal(new[] { "PDF", "A3", "DIN A3" }, Row(printers, 0));
            Assert.True(Save(form));
            Printer saved = FX64Serialization.readXML<FX64AutoConverterSettings>(Settings).PlotterSettings.Configurations.CurrentConfiguration.Printers.Single();
            // 420 mm is the long side of A3, so the paper chosen in the dialog survived both the
            // edit and the save.
            Assert.Equal(420, saved.PrinterPaperSize.Height);

            // Deletes the printer still selected from the edit step. The empty list must also be
            // saved as an empty printer collection.
            Field<Button>(form, "cmdDeletePrinter").PerformClick();
            Assert.Empty(printers.Items);
            Assert.True(Save(form));
            Assert.Empty(FX64Serialization.readXML<FX64AutoConverterSettings>(Settings).PlotterSettings.Configurations.CurrentConfiguration.Printers);
            form.Close();
        }

        [Fact]
        public void OkWithAResolutionThatIsNotANumberKeepsTheEditorOpenAndSaysSo()
        {
            var form = new BrisaRo.frmMain(new string[0]);
            form.Show();
            Field<ComboBox>(form, "cmbPDFResolution_Inventor").Text = "300 dpi";
            bool told = false;
            using (var timer = new Timer { Interval = 200 })
            {
                // Every message box found on a tick is recorded and closed. The editor is then
                // expected to stay shown.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => { told = true; f.Close(); });
                timer.Start();
                Field<Button>(form, "cmdOk").PerformClick();
            }
            Assert.True(told);
            Assert.True(form.Visible);
            form.Close();
        }

        [Fact]
        public void DamagedSettingsFileGivesDefaults()
        {
            // A truncated XML file: the editor must fall back to defaults, with PDF off and
            // overwrite naming, instead of failing.
            File.WriteAllText(Settings, "<AutoConverterSettings><PdfSettings>");
            var form = new BrisaRo.frmMain(new string[0]);
            Assert.False(Field<CheckBox>(form, "chkCreatePDF").Checked);
            Assert.True(Field<RadioButton>(form, "radOverwrite").Checked);
        }

        [Fact]
        public void SaveIntoAMissingFolderReportsThatNothingWasSaved()
        {
            var form = new BrisaRo.frmMain(new string[0]);
            // Points the private config path into a folder under the temp path, named by a new
            // GUID and never created, so the write has nowhere to go.
            form.GetType().GetField("_configFilePath", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(form, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "BrisaRo.xml"));
            using (var timer = new Timer { Interval = 200 })
            {
                // Closes the message box the failed save shows, so that Save can return.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
                timer.Start();
                Assert.False(Save(form));
            }
        }
    }
}
