using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RalmeNo;
using Xunit;

namespace Tests.PlotSuite
{
    /// <summary>The settings editor writes BrisaRo.xml and the ini beside the programs (bin): kept and restored.</summary>
    public class BrisaRoTests : IDisposable
    {
        static readonly string Settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrisaRo.xml");
        readonly string savedSettings = File.Exists(Settings) ? File.ReadAllText(Settings) : null;
        readonly string savedIni = File.Exists(FX64_Utility.CfgPath) ? File.ReadAllText(FX64_Utility.CfgPath) : null;

        public void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (savedSettings == null) File.Delete(Settings); else File.WriteAllText(Settings, savedSettings);
            if (savedIni == null) File.Delete(FX64_Utility.CfgPath); else File.WriteAllText(FX64_Utility.CfgPath, savedIni);
        }

        static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static bool Save(Form form)
        {
            return (bool)form.GetType().GetMethod("SaveSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
        }

        [Fact]
        public void SettingsSavedAreReadBackByTheAddInAndTheEditor()
        {
            if (File.Exists(Settings)) File.Delete(Settings);
            var form = new BrisaRo.frmMain(new string[0]);
            Field<CheckBox>(form, "chkCreatePDF").Checked = true;
            Field<RadioButton>(form, "radApplySuffix").Checked = true;
            Field<TextBox>(form, "txtLicPath").Text = "/opt/plot.lic";
            Assert.True(Save(form));

            var read = FX64Serialization.readXML<FX64AutoConverterSettings>(Settings);
            Assert.True(read.PdfSettings.Activated);
            Assert.Equal(FX64NamingRulesEnum.Suffix, read.NamingRule.NamingRule);
            Assert.Equal("/opt/plot.lic", FX64_Utility.getConfigKey("Licencing", "LicenceFile", FX64_Utility.CfgPath));

            var again = new BrisaRo.frmMain(new string[0]);
            Assert.True(Field<RadioButton>(again, "radApplySuffix").Checked);
            Assert.True(Field<CheckBox>(again, "chkCreatePDF").Checked);
        }

        [Fact]
        public void DamagedSettingsFileGivesDefaults()
        {
            File.WriteAllText(Settings, "<AutoConverterSettings><PdfSettings>");
            var form = new BrisaRo.frmMain(new string[0]);
            Assert.False(Field<CheckBox>(form, "chkCreatePDF").Checked);
            Assert.True(Field<RadioButton>(form, "radOverwrite").Checked);
        }
    }
}
