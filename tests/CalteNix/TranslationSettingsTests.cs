/*
 * Tests that the translation settings dialog saves to the shared settings XML, the static
 * TORDARIX_TMM_Inventor values and the form's own saved state. Each test instance snapshots the
 * ini and shared files on construction and writes them back in Dispose. It then calls
 * ReloadSettings so static state matches the restored files before the next test. Save sets the
 * private controls and invokes the private save click handler directly by reflection, with a null
 * sender.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CalteNix;
using Xunit;

namespace Tests.CalteNix
{
    /// <summary>The settings dialog writes the shared settings file, the ini key naming it and the user settings: kept and restored.</summary>
    [Collection("CalteNix")]
    public class TranslationSettingsTests : IDisposable
    {
        static readonly string Ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "TORDARIX.ini");
        static readonly string Shared = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "TmmSettings.xml");
        /// <summary>
        /// xUnit builds a new instance per test, so these snapshots are taken fresh before every
        /// test.
        /// </summary>
        readonly string savedIni = File.ReadAllText(Ini);
        readonly string savedShared = File.ReadAllText(Shared);

        public void Dispose()
        {
            File.WriteAllText(Ini, savedIni);
            File.WriteAllText(Shared, savedShared);
            TORDARIX_TMM_Inventor.ReloadSettings();
        }

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Save(frmTranlsationSettings form, bool notes, bool dwg, string customPath)
        {
            Get<CheckBox>(form, "chkNotes").Checked = notes;
            Get<CheckBox>(form, "chkDWG").Checked = dwg;
            Get<System.Windows.Forms.TextBox>(form, "txtCustomSavePath").Text = customPath;
            form.GetType().GetMethod("cmdSave_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void SharedAndUserSettingsAreSavedAndReadBack()
        {
            // All off plus a custom path, so every assertion below checks a value that differs
            // from the defaults being restored.
            Save(new frmTranlsationSettings(), false, false, "/srv/translated");

            Assert.False(TORDARIX_TMM_Inventor.TranslateNotes);
            Assert.False(TORDARIX_TMM_Inventor.SearchDWG);
            // Reads the shared file itself, proving the save reached disk and not only the static
            // property.
            Assert.False(TmmInventorSettings.LoadSettings(Shared).TranslateNotes);
            // A fresh dialog shows what was persisted, including the custom save path.
            var again = new frmTranlsationSettings();
            Assert.False(Get<CheckBox>(again, "chkNotes").Checked);
            Assert.False(Get<CheckBox>(again, "chkDWG").Checked);
            Assert.Equal("/srv/translated", Get<System.Windows.Forms.TextBox>(again, "txtCustomSavePath").Text);

            // Saving the reloaded form again with DWG on must flip the static value back, so
            // values are not only written once.
            Save(again, true, true, "");
            Assert.True(TORDARIX_TMM_Inventor.SearchDWG);
        }
    }
}
