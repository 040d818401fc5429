using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inventor;
using ralneDex;
using ralneDex.Controls;
using Xunit;
using Path = System.IO.Path;
using UnitsOfMeasure = ralneDex.UnitsOfMeasure;

namespace Tests.RalneDex
{
    /// <summary>
    /// The main add-in activated in the CAD stand-in (no licence file: trial), with a saved, active
    /// assembly to insert into.
    /// </summary>
    public class RalneDexFixture : IDisposable
    {
        public readonly Inventor.Application App = Inventor.Application.Current;
        public readonly AddInServer AddIn = new AddInServer();
        public readonly AssemblyDocument Assembly;
        /// <summary>
        /// A new folder for each run, named with a GUID, so the saved assembly never collides with
        /// files from another run.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "RalneDexTests_" + Guid.NewGuid().ToString("N"));
        readonly Form mainFrame = new Form();

        public RalneDexFixture()
        {
            Directory.CreateDirectory(Folder);
            // The host's main window handle is set to a real window before activation, so the
            // add-in has a window handle when it activates.
            App.MainFrameHWND = (int)mainFrame.Handle;
            AddIn.Activate(new ApplicationAddInSite(App), true);
            Assembly = (AssemblyDocument)App.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            // Saving gives the assembly a path in the test folder before any test inserts parts
            // into it.
            Assembly.SaveAs(Path.Combine(Folder, "Test.iam"), false);
        }

        public void Dispose()
        {
            AddIn.Deactivate();
            mainFrame.Dispose();
            // Failures to delete the folder, such as files still in use, are ignored so that
            // disposal completes.
            try { Directory.Delete(Folder, true); } catch { }
        }
    }

    [CollectionDefinition("RalneDex")]
    public class RalneDexCollection : ICollectionFixture<RalneDexFixture> { }

    [Collection("RalneDex")]
    public class AddInTests
    {
        readonly RalneDexFixture fx;
        public AddInTests(RalneDexFixture fx) { this.fx = fx; }

        static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

        static void Invoke(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, EventArgs.Empty });

        [Fact]
        public void Activate_BuildsTheTabWithItsPanelsAndButtonsInTheLanguageSet()
        {
            RibbonTab tab = fx.App.UserInterfaceManager.Ribbons["Assembly"].RibbonTabs["FX64_LambdaSpect:Tab"];
            Assert.Equal(12, tab.RibbonPanels.Count);
            RibbonPanel lenses = tab.RibbonPanels["FX64_LambdaSpect:Panel:SphericalLenses"];
            Assert.Equal(5, lenses.CommandControls.Count);
            // The settings button's caption depends on the language the add-in runs in.
            string settings = FX64_Utility.Language == "Deutsch" ? "Einstellungen" : "Settings";
            Assert.Contains(fx.App.CommandManager.ControlDefinitions.OfType<ButtonDefinition>(), b => b.DisplayName == settings);
        }

        [Fact]
        public void NoLicenceFile_RunsInTrialMode()
        {
            Assert.True(FX64_Utility.bTrialLicence);
        }

        [Fact]
        public void GeneralSettings_OkSavesAndReopenShows_CancelKeeps()
        {
            var app = FX64_Utility.LambdaSpectApplication;
            var original = app.GeneralSettings.LengthUnit;
            // Picks a unit other than the current one (inch when it is millimetre, millimetre
            // otherwise), so the OK below has a visible effect.
            var chosen = original == UnitsOfMeasure.LengthUnit.Millimeter ? UnitsOfMeasure.LengthUnit.Inch : UnitsOfMeasure.LengthUnit.Millimeter;
            var form = new frmGeneralSettings();
            form.Show();
            Field<ComboBox>(form, "cmbLengthUnits").SelectedItem = chosen;
            Invoke(form, "cmdOK_Click");
            Assert.Equal(chosen, app.GeneralSettings.LengthUnit);
            var saved = new FX64_GeneralSettings();
            // OK must also have written the choice to GeneralSettings.xml under the add-in's
            // system folder.
            saved.LoadSettings(Path.Combine(FX64_Utility.SystemFolder, "Settings", "GeneralSettings.xml"));
            Assert.Equal(chosen, saved.LengthUnit);

            form = new frmGeneralSettings();
            form.Show();
            Assert.Equal(chosen, Field<ComboBox>(form, "cmbLengthUnits").SelectedItem);
            // Meter is picked and then cancelled, so the applied unit must stay the one chosen
            // above.
            Field<ComboBox>(form, "cmbLengthUnits").SelectedItem = UnitsOfMeasure.LengthUnit.Meter;
            Invoke(form, "cmdCancel_Click");
            Assert.Equal(chosen, app.GeneralSettings.LengthUnit);

            var settings = app.GeneralSettings;
            // The original unit is assigned back through the GeneralSettings setter, the same way
            // the dialog's change is read through it.
            settings.LengthUnit = original;
            app.GeneralSettings = settings;
        }

        // Simulation defaults as read from the settings file stay after OK in the settings dialog.
        [Fact]
        public void GeneralSettings_Ok_KeepsTheSimulationDefaults()
        {
            var app = FX64_Utility.LambdaSpectApplication;
            // The defaults object is changed in place before the dialog opens, so the dialog sees
            // 1234 and OK must hand it back unchanged.
            FX64_LightSimSettings defaults = app.GeneralSettings.SimulationDefaultSettings;
            double rays = defaults.RaysPerSquareMM;
            defaults.RaysPerSquareMM = 1234;
            try
            {
                var form = new frmGeneralSettings();
                form.Show();
                Invoke(form, "cmdOK_Click");
                Assert.Equal(1234, app.GeneralSettings.SimulationDefaultSettings.RaysPerSquareMM);
            }
            finally
            {
                // Restored in finally, so a failing assert does not leave 1234 for later tests.
                defaults.RaysPerSquareMM = rays;
                var settings = app.GeneralSettings;
                settings.SimulationDefaultSettings = defaults;
                app.GeneralSettings = settings;
            }
        }

        /// <summary>
        /// Flattens a control tree depth first, listing each control before its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        [Fact]
        public void SettingsButton_OkWithUnitChange_KeepsTheCadWindow()
        {
            var settings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
            var original = settings.LengthUnit;
            var picker = fx.App.CommandManager.Picker;
            // the CAD system's window (stand-in) with its ribbon
            var host = (Form)Activator.CreateInstance(Type.GetType("InventorHost.MainForm, InventorHost", true), fx.App);
            // Answers the settings dialog once it appears: it picks a unit other than the original
            // and runs the OK handler.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = System.Windows.Forms.Application.OpenForms.OfType<frmGeneralSettings>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                Field<ComboBox>(dialog, "cmbLengthUnits").SelectedItem = original == UnitsOfMeasure.LengthUnit.Millimeter ? UnitsOfMeasure.LengthUnit.Inch : UnitsOfMeasure.LengthUnit.Millimeter;
                Invoke(dialog, "cmdOK_Click");
            };
            try
            {
                host.Show();
                fx.Assembly.Activate();
                // Lets the host window process pending messages before the ribbon button is looked
                // up.
                System.Windows.Forms.Application.DoEvents();
                // The ribbon button carries the command id as its Tag. Its fourth parent is the
                // tab page holding it and its fifth the tab control, so that page is selected
                // before the click.
                Button button = All(host).OfType<Button>().Single(b => (string)b.Tag == "FX64_LambdaSpect:Settings");
                ((TabControl)button.Parent.Parent.Parent.Parent.Parent).SelectedTab = (TabPage)button.Parent.Parent.Parent.Parent;
                timer.Start();
                button.PerformClick();
                System.Windows.Forms.Application.DoEvents();
                // After OK the unit must have changed, and the host window must still be shown and
                // not disposed.
                Assert.NotEqual(original, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit);
                Assert.True(host.Visible && !host.IsDisposed);
            }
            finally
            {
                // The finally block restores the unit, the picker and the events even when an
                // assert fails.
                timer.Dispose();
                settings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
                settings.LengthUnit = original;
                FX64_Utility.LambdaSpectApplication.GeneralSettings = settings;
                // the window took the picker and the interaction and quit events: other tests run without it
                fx.App.CommandManager.Picker = picker;
                typeof(CommandManager).GetField("InteractionStarted", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fx.App.CommandManager, null);
                typeof(Inventor.Application).GetField("QuitRequested", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fx.App, null);
                host.Dispose();
            }
        }

        static ComponentOccurrence Insert(string key, Action<Control> type)
        {
            // Opens the content center dialog for a part key, lets type fill its current input
            // control, names the part as the key plus 1 and runs the insert handler. The new
            // occurrence is read after the dialog closes.
            var dialog = new frmContentCenter(key);
            type(Field<Control>(dialog, "currentControl"));
            dialog.txtName.Text = key + "1";
            Invoke(dialog, "cmdInsertNew_Click");
            dialog.Close();
            return dialog.Occurrence;
        }

        static double Parameter(ComponentOccurrence occ, string name) =>
            (double)((PartComponentDefinition)occ.Definition).Parameters[name].Value;

        [Fact]
        public void InsertPlate_CreatesTheOccurrenceWithTheTypedParameters()
        {
            ComponentOccurrence occ = Insert("Plate", c => ((FX64_PlanarLens)c).txtDiameter.Value = 4);
            // The value typed into the dialog must reach the part's parameter, and the part is
            // tagged with its key.
            Assert.Equal(4, Parameter(occ, "diameter"));
            Assert.Equal("Plate", occ.GetAttribute<string>("FX64_Type"));
        }

        [Fact]
        public void InsertComplexAsphere_CreatesTheOccurrenceWithTheTypedCoefficients()
        {
            ComponentOccurrence occ = Insert("Asphere_complex", c => { ((FX64_ComplexAspheric)c).numR0.Value = 5; ((FX64_ComplexAspheric)c).numA2.Value = 0.001; });
            Assert.Equal(5, Parameter(occ, "R0"));
            Assert.Equal(0.001, Parameter(occ, "a2"));
            // The complex asphere's body is built from exactly one revolve feature.
            Assert.Equal(1, ((PartComponentDefinition)occ.Definition).Features.RevolveFeatures.Count);
        }

        [Theory]
        [InlineData(0, 2, -1, 0)]
        [InlineData(1, 2, -1, 0.25)]       // parabola: r²/(2·R0)
        [InlineData(1, 2, 0, 0.2679491924311228)] // sphere: R0 − √(R0² − r²)
        public void ComplexAsphere_SagFollowsTheEvenAsphere(double r, double r0, double kappa, double expected)
        {
            // The eight higher coefficients are zero, so only the conic term acts. For r 1 and R0
            // 2, the sphere gives 2 − √3 ≈ 0.2679 and the parabola 1/4; r 0 gives 0.
            Assert.Equal(expected, FX64_ComplexAspheric.Sag(r, r0, kappa, new double[8]), 9);
        }

        [Fact]
        public void InsertSun_WritesThePlaceAndTheSunDirection()
        {
            // The day field gets a date string rather than a day number. The insert must still
            // store the latitude and a positive Inclination.
            ComponentOccurrence occ = Insert("SunLightSource", c => { ((FX64_SunLightSource)c).txtLatitude.Text = "48"; ((FX64_SunLightSource)c).txtDayOfYear.Text = "2024-06-21"; });
            Assert.Equal(48.0, occ.GetAttribute<double>("FX64_Sun_Latitude"));
            Assert.Equal("Sun", occ.GetAttribute<string>("FX64_LightSource_Type"));
            Assert.True(Parameter(occ, "Inclination") > 0);
        }

        // At solar noon on 21 June at 48° north the sun stands about 65° high, where refraction lifts it
        // by about a hundredth of a degree: the inclination is the true zenith distance less that.
        [Fact]
        public void SunAtNoon_InclinationIsTheZenithDistanceLessASmallRefraction()
        {
            // Only the inclination output is checked; the first out value is discarded.
            var sun = new SunDirections { Day = 172 };
            sun.CalculateSunDirection(0, 48, 0, out _, out double inclination);
            // The day's declination in degrees, from a sine of the day number. 48 less this value
            // is the true noon zenith distance, and the computed inclination may fall short of it
            // by at most 0.03 degrees.
            double declination = 0.409526325277017 * Math.Sin(0.0169060504029192 * (172 - 80.0856919827619)) * 180 / Math.PI;
            Assert.InRange(48 - declination - inclination, 0, 0.03);
        }

        // A ray tested against the triangles of a mesh in turn still finds the hit on the fifteenth.
        [Fact]
        public void Ray_FindsItsHitAfterTestingManyTriangles()
        {
            // The ray starts at z −1 and heads along +z. The far triangle lies near x 50 and is
            // missed 14 times before the triangle around the origin, in the plane z 0, is tested.
            var ray = new LSCore.Ray(new LSCore.Vector3D(0, 0, -1), new LSCore.Vector3D(0, 0, 1));
            var far = new LSCore.Triangle(new LSCore.Vector3D(50, 0, 0), new LSCore.Vector3D(51, 0, 0), new LSCore.Vector3D(50, 1, 0));
            for (int i = 0; i < 14; i++) ray.CheckIntersectionWith(far);
            ray.CheckIntersectionWith(new LSCore.Triangle(new LSCore.Vector3D(-1, -1, 0), new LSCore.Vector3D(1, -1, 0), new LSCore.Vector3D(0, 1, 0)));
            Assert.NotNull(ray.end);
            Assert.Equal(0, ray.end.z, 6);
            // The hit must end the ray at z 0 without changing its direction.
            Assert.Equal(1, ray.direction.z);
        }
    }
}
