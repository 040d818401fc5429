/*
 * Drives the ralneDex dialogs and editors the way a user would, then reads back the parts that
 * land in the shared fixture's assembly. Each test builds a dialog, fills boxes by control name
 * and calls private click handlers through reflection. It then finds the newest occurrence of the
 * inserted type and compares its parameters or attributes with what was typed. Every test needs
 * the constructor to have pointed FX64_Utility and the application at the fixture first. Tests
 * that change application settings put the old value back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inventor;
using ralneDex;
using ralneDex.Controls;
using Xunit;
using TextBox = System.Windows.Forms.TextBox;
using UnitsOfMeasure = ralneDex.UnitsOfMeasure;

namespace Tests.RalneDexInserts
{
    /// <summary>Each content-center key inserted through frmContentCenter with a typed value; editing, achromats, units.</summary>
    [Collection("ralneDex inserts")]
    public class ContentCenterJobsTests
    {
        /// <summary>
        /// The fixture is shared by the whole collection, so inserts pile up in one assembly across
        /// tests; lookups take the last matching occurrence instead of counting from zero.
        /// </summary>
        readonly RalneDexFixture fx;
        /// <summary>
        /// xUnit builds a new instance for each test, so this wiring runs before every test.
        /// </summary>
        public ContentCenterJobsTests(RalneDexFixture fixture)
        {
            fx = fixture;
            // Gives the application the main frame's window handle as an int, for dialogs that
            // need a parent window.
            fx.App.MainFrameHWND = (int)fx.MainFrame.Handle;
            // FX64_Utility holds the application statically, so the dialogs' static helpers reach
            // the fixture's application only after this line.
            FX64_Utility.InvApp = fx.App;
        }

        /// <summary>
        /// Walks the control tree depth-first and yields every descendant but not c itself; a form
        /// holding a panel with a text box yields the panel, then the text box. Boxes nested inside
        /// user controls are found this way by name.
        /// </summary>
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Calls the private Insert button handler directly, so the dialog doesn't have to be
        /// shown. If the handler is renamed, GetMethod returns null and Invoke throws
        /// NullReferenceException; an exception inside the handler arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        static void Insert(frmContentCenter dialog) =>
            typeof(frmContentCenter).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });

        /// <summary>
        /// Reads one named parameter value of an occurrence's part or sub-assembly; any other
        /// definition type fails the cast.
        /// </summary>
        static double Parameter(ComponentOccurrence occ, string name)
        {
            Parameters p = occ.Definition is PartComponentDefinition part ? part.Parameters : ((AssemblyComponentDefinition)occ.Definition).Parameters;
            // A name missing from the model parameters makes the indexer throw ArgumentException,
            // and the lookup then goes to the user parameters.
            try { return (double)p.ModelParameters[name].Value; }
            catch (ArgumentException) { return (double)p.UserParameters[name].Value; }
        }

        /// <summary>
        /// Returns the newest occurrence whose FX64_Type attribute equals type; Enumerable.Last
        /// throws InvalidOperationException when there is none, which fails the test.
        /// </summary>
        ComponentOccurrence Last(string type) =>
            fx.Assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Last(o => o.GetAttribute<string>("FX64_Type") == type);

        /// <summary>
        /// One case per content-center key: the box to type into, the part parameter it should
        /// drive and the value to type.
        /// </summary>
        [Theory]
        [InlineData("Convex", "txtRadius1", "radius1", 4.5)]
        [InlineData("Meniscus", "txtRadius2", "radius2", 5)]
        [InlineData("Concave", "txtDistance", "distance", 0.4)]
        [InlineData("Biconcave", "txtRadius2", "radius2", 6)]
        [InlineData("Biconvex_Cylinder", "txtWidth", "width", 3)]
        [InlineData("Convex_Cylinder", "txtRadius1", "radius1", 4)]
        [InlineData("Meniscus_Cylinder", "txtRadius2", "radius2", 5)]
        [InlineData("Concave_Cylinder", "txtWidth", "width", 2.5)]
        [InlineData("Biconcave_Cylinder", "txtRadius1", "radius1", 4)]
        [InlineData("Asphere_simple_convex", "numBFL", "BFL", 3)]
        [InlineData("Asphere_simple_biconvex", "numFFL", "FFL", 3)]
        [InlineData("Asphere_complex", "numR0", "R0", 2.5)]
        [InlineData("Plate", "txtDiameter", "diameter", 3)]
        [InlineData("Block", "txtDepth", "depth", 0.5)]
        [InlineData("XCube", "txtEdgeLength", "edgelength", 3)]
        [InlineData("LensArray_Rect", "txtRadius", "LensRadius", 0.4)]
        [InlineData("Prism", "txtLength", "length", 2)]
        [InlineData("Pentaprism", "txtEdge", "edge", 2)]
        [InlineData("Parabola", "txtFocus", "Focus", 2)]
        [InlineData("OffAxisParabola", "numDiameter", "Diameter", 5.08)]
        [InlineData("Ellipse", "txtD1", "D1", 2)]
        [InlineData("Grating", "txtWidth", "width", 3)]
        [InlineData("LS_Template_rect", "txtWidth", "width", 0.2)]
        [InlineData("LS_Template_round", "txtDiameter", "diameter", 0.2)]
        [InlineData("LS_DetectorPlanar", "txtHeight", "height", 3)]
        [InlineData("LS_DetectorSpherical", "txtDiameter", "diameter", 4)]
        public void ContentCenterKey_InsertsPartWithTypedParameter(string key, string box, string parameter, double value)
        {
            using (var dialog = new frmContentCenter(key))
            {
                // Single fails if the box is missing or appears twice; the invariant culture keeps
                // 4.5 from becoming "4,5" under a comma-decimal culture.
                All(dialog.currentControl).OfType<TextBox>().Single(t => t.Name == box).Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dialog.txtName.Text = key + "Job";
                // The insert runs while the dialog is built but not shown, inside the using block,
                // before disposal.
                Insert(dialog);
            }
            // Precision 6 rounds both values to six decimals, so 4.5 and 4.5000000001 count as
            // equal.
            Assert.Equal(value, Parameter(Last(key), parameter), 6);
        }

        /// <summary>Each control inside its parent and clear of its siblings, so each box can be reached.</summary>
        static void AssertLaidOut(Control parent)
        {
            // The child list is copied once, both for the loop and for the pairwise overlap check.
            var children = parent.Controls.Cast<Control>().ToList();
            foreach (Control c in children)
            {
                // The child must fit inside the client area measured from the origin; with a
                // 200×100 parent, a child at x 190 and 20 wide ends at 210 and fails.
                Assert.True(new System.Drawing.Rectangle(System.Drawing.Point.Empty, parent.ClientSize).Contains(c.Bounds), c.Name + " lies outside " + parent.Name);
                // Every other sibling is checked against c, so each pair is tested twice;
                // rectangles that only touch at an edge don't count as intersecting.
                Assert.DoesNotContain(children, o => o != c && o.Bounds.IntersectsWith(c.Bounds));
                // Only Panel and its subclasses are descended into; the children of other
                // containers, such as a GroupBox, are not checked.
                if (c is Panel) AssertLaidOut(c);
            }
        }

        [Theory]
        [InlineData("Grating", "txtHeight", "height", 1.5)]
        [InlineData("Pentaprism", "txtDepth", "depth", 1.5)]
        public void InsertControl_LaysOutEachBox_TypedValueReachesThePart(string key, string box, string parameter, double value)
        {
            using (var dialog = new frmContentCenter(key))
            {
                // Showing the dialog creates handles and runs layout, so the bounds checked below
                // are the real ones.
                dialog.Show();
                AssertLaidOut(dialog.currentControl);
                All(dialog.currentControl).OfType<TextBox>().Single(t => t.Name == box).Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dialog.txtName.Text = key + "Laid";
                Insert(dialog);
            }
            Assert.Equal(value, Parameter(Last(key), parameter), 6);
        }

        /// <summary>
        /// Light sources take no typed value here; the only check is that an occurrence of the
        /// key's type exists.
        /// </summary>
        [Theory]
        [InlineData("PointLightSource")]
        [InlineData("SunLightSource")]
        [InlineData("IESLightSource")]
        public void LightSourceKey_InsertsSourcePart(string key)
        {
            using (var dialog = new frmContentCenter(key))
            {
                dialog.txtName.Text = key + "Job";
                Insert(dialog);
            }
            // Last already throws when no occurrence of the type exists, so an insert that added
            // nothing fails here.
            Assert.NotNull(Last(key));
        }

        [Fact]
        public void RayLightSourceKey_InsertsSourceHoldingTheRayFile()
        {
            // a ray file as "Save Rayfile" writes it: the serialized beam
            string file = System.IO.Path.GetTempFileName();
            // Serializes an empty beam under a new random identifier, giving the bytes a saved ray
            // file holds.
            byte[] rays = FX64_Serialization.writeByteArray(new BeamSerialization(new FX64_Beam(), Guid.NewGuid().ToString()));
            // GetTempFileName has already created an empty file; the beam bytes overwrite it.
            System.IO.File.WriteAllBytes(file, rays);
            using (var dialog = new frmContentCenter("RayLightSource"))
            {
                ((FX64_RayLightSource)dialog.currentControl).txtRayFilePath.Text = file;
                dialog.txtName.Text = "RaysJob";
                Insert(dialog);
            }
            ComponentOccurrence occ = Last("RayLightSource");
            // The source keeps the file path and, separately, the file's bytes as attributes; byte
            // arrays are compared element by element.
            Assert.Equal(file, occ.GetAttribute<string>("Ray_FilePath"));
            Assert.Equal(rays, occ.GetAttribute<byte[]>("Ray_Data"));
        }

        [Fact]
        public void PlateButton_WithSimpleCoating_CoatsEveryFace()
        {
            // Runs the ribbon command by its control definition name; the command opens a modeless
            // content-center dialog instead of returning one.
            fx.App.CommandManager.ControlDefinitions["FX64_LambdaSpect:Cylinder"].Execute();
            // Single fails unless exactly one content-center dialog is open.
            frmContentCenter dialog = System.Windows.Forms.Application.OpenForms.OfType<frmContentCenter>().Single();
            // Reads a private field of the dialog by name and casts it to T.
            T Field<T>(string name) => (T)typeof(frmContentCenter).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            dialog.chkCoating.Checked = true;
            Field<RadioButton>("radSimpleCoating").Checked = true;
            // Reflection 30 and absorption 10; transmission is left for the dialog to derive.
            Field<ralneDex.FX64_Controls.FX64_NumericBox>("txtReflection").Value = 30;
            Field<ralneDex.FX64_Controls.FX64_NumericBox>("txtAbsorption").Value = 10;
            dialog.txtName.Text = "CoatedPlate";
            Insert(dialog);
            // This dialog isn't in a using block, so it is closed explicitly once the insert is
            // done.
            dialog.Close();

            // Faces reached through an occurrence are proxies in the assembly's context, so each
            // is cast to FaceProxy.
            var faces = Last("Plate").SurfaceBodies.Cast<SurfaceBody>().SelectMany(b => b.Faces.Cast<FaceProxy>()).ToList();
            Assert.NotEmpty(faces);
            // The decoded triple is reflection, transmission, absorption: 100 − 30 − 10 gives the
            // 60 in the middle, and every face must carry it.
            Assert.All(faces, f => Assert.Equal(new[] { 30.0, 60, 10 }, frmOpticCoating.DecodeSimpleCoating(f.GetAttribute<string>("Coating"))));
        }

        [Fact]
        public void GlassCatalogue_PickedGlassIsTheInsertedLensMaterial()
        {
            using (var dialog = new frmContentCenter("Convex"))
            {
                dialog.Show();
                // The glass selector handler opens the material catalogue as a separate open form,
                // which the next line finds.
                typeof(frmContentCenter).GetMethod("cmdGlasSelector_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                frmOpticMaterial catalogue = System.Windows.Forms.Application.OpenForms.OfType<frmOpticMaterial>().Single();
                // Takes the last catalogue glass whose name is also offered in the dialog's own
                // glass list, so the choice maps to an entry there; Last throws if the lists share
                // no name.
                var glass = catalogue.cmbGlass.Items.OfType<OpticData.Glass>().Last(g => dialog.cmbSelectedGlass.Items.OfType<OpticData.Glass>().Any(x => x.Name == g.Name));
                catalogue.cmbGlass.SelectedItem = glass;
                catalogue.Close();
                dialog.txtName.Text = "CatalogueGlass";
                Insert(dialog);
                // The check runs inside the using block, after the insert and before the dialog is
                // disposed.
                Assert.Equal(glass.Name, Last("Convex").GetAttribute<string>("FX64_Material"));
            }
        }

        [Fact]
        public void CustomLightSourceDialog_StoresTypedRayCount()
        {
            using (var dialog = new frmContentCenter("LS_Template_rect"))
            {
                dialog.txtName.Text = "CustomSource";
                Insert(dialog);
            }
            ComponentOccurrence source = Last("LS_Template_rect");
            // The editor is opened on the inserted occurrence, not on a content-center key.
            using (var editor = new frmCustomLightSource(source))
            {
                editor.Show();
                // No button is clicked: typing 500 is all the test does before the editor is
                // disposed, and the stored attribute must already hold 500.
                editor.txtTotalRays.Text = "500";
            }
            Assert.Equal(500.0, source.GetAttribute<double>("FX64_LightSource_TotalRays"));
        }

        [Fact]
        public void ScatteringDialog_StoresWeightOnFace()
        {
            using (var dialog = new frmContentCenter("Block"))
            {
                dialog.txtName.Text = "ScatteringBlock";
                Insert(dialog);
            }
            // Inventor collections are 1-based, so SurfaceBodies[1] is the first body; its first
            // face is taken.
            FaceProxy face = Last("Block").SurfaceBodies[1].Faces.Cast<FaceProxy>().First();
            // the browser's assignment of scattering to a face
            FX64_Utility.InitializeNewItem(face, ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.Scattering);
            using (var editor = new frmOpticScattering(face))
            {
                editor.Show();
                AssertLaidOut(editor);
                // The weight slider is a private field, read through reflection.
                var slider = (ralneDex.FX64_Controls.FX64_Slider)typeof(frmOpticScattering).GetField("sliScatteringWeight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                slider.Value = 30;
                // After the value is set, the angle scroll handler is invoked with the weight
                // slider as sender and null event args, and the weight must then be stored on the
                // face.
                typeof(frmOpticScattering).GetMethod("sliScatteringAngle_Scroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { slider, null });
            }
            Assert.Equal(30, face.GetAttribute<int>("ScatteringWeight"));
        }

        [Fact]
        public void CoatingEditor_LaysOutEachBox_TypedReflectionReachesTheFace()
        {
            using (var dialog = new frmContentCenter("Block"))
            {
                dialog.txtName.Text = "CoatedBlock";
                Insert(dialog);
            }
            FaceProxy face = Last("Block").SurfaceBodies[1].Faces.Cast<FaceProxy>().First();
            FX64_Utility.InitializeNewItem(face, ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.Coating);
            // The setting is read before the editor runs, so the finally block can restore it.
            string lastUsed = new AppSettings().Settings.lastUsedCoating;
            try
            {
                using (var editor = new frmOpticCoating(face))
                {
                    editor.Show();
                    AssertLaidOut(editor);
                    // Simple coating mode, then transmission 70 and reflection 20; absorption is
                    // left to the editor.
                    All(editor).OfType<RadioButton>().Single(r => r.Name == "radSimpleCoating").Checked = true;
                    All(editor).OfType<TextBox>().Single(t => t.Name == "txtTransmission").Text = "70";
                    All(editor).OfType<TextBox>().Single(t => t.Name == "txtReflection").Text = "20";
                }
                // Checked after the editor is disposed: reflection 20, transmission 70 and
                // absorption 100 − 20 − 70 = 10.
                Assert.Equal(new[] { 20.0, 70, 10 }, frmOpticCoating.DecodeSimpleCoating(face.GetAttribute<string>("Coating")));
            }
            finally
            {
                // the editor keeps its coating as the last used one, which new inserts start from
                var settings = new AppSettings();
                // A fresh AppSettings is loaded, the old value is written back and saved, so later
                // inserts start from the original coating.
                settings.Settings.lastUsedCoating = lastUsed;
                settings.Save();
            }
        }

        /// <summary>
        /// Each case sets one parameter at insert time, then edits another on the inserted
        /// occurrence; both must hold afterwards.
        /// </summary>
        [Theory]
        [InlineData("Plate", "txtDiameter", "diameter", 3, "txtDistance", "distance", 0.8)]
        [InlineData("Biconvex_Cylinder", "txtWidth", "width", 3, "txtDistance", "distance", 0.7)]
        [InlineData("Concave_Cylinder", "txtWidth", "width", 2.5, "txtDistance", "distance", 0.7)]
        public void OpenedOnOccurrence_EditsOneParameterAndKeepsTheOthers(string key, string keptBox, string kept, double keptValue, string editBox, string edited, double editedValue)
        {
            using (var dialog = new frmContentCenter(key))
            {
                All(dialog.currentControl).OfType<TextBox>().Single(t => t.Name == keptBox).Text = keptValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dialog.txtName.Text = key + "Edited";
                Insert(dialog);
            }
            ComponentOccurrence occ = Last(key);
            // Built on an occurrence instead of a key, the dialog edits that part; typing into the
            // box is the whole edit, and no insert is called.
            using (var editor = new frmContentCenter(occ))
                All(editor.currentControl).OfType<TextBox>().Single(t => t.Name == editBox).Text = editedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal(new[] { keptValue, editedValue }, new[] { Parameter(occ, kept), Parameter(occ, edited) });
            // the first Save after the edit writes the edited part with the assembly
            fx.Assembly.Save();
            // The part's file is loaded as XML, and the one Model element whose Name attribute is
            // the edited parameter is taken; Single throws if there are none or several.
            var saved = System.Xml.Linq.XDocument.Load(occ.Definition.Document.FullFileName).Descendants("Model").Single(p => (string)p.Attribute("Name") == edited);
            // XAttribute's explicit double conversion parses the stored Value in XML number
            // format.
            Assert.Equal(editedValue, (double)saved.Attribute("Value"));
        }

        [Fact]
        public void AchromatButton_InsertsCatalogLensPairWithGlasses()
        {
            // New occurrences are appended, so skipping the earlier count leaves only what the
            // command adds.
            int before = fx.Assembly.ComponentDefinition.Occurrences.Count;
            fx.App.CommandManager.ControlDefinitions["FX64_LambdaSpect:Achromat"].Execute();
            // The achromat command opens a modeless lens dialog; Single fails unless exactly one
            // is open.
            var dialog = System.Windows.Forms.Application.OpenForms.OfType<ralneDex.Dialogs.frmLenses>().Single();
            var catalog = All(dialog).OfType<FX64_LensCatalogControl>().Single();
            ListView list = All(catalog).OfType<ListView>().Single();
            // Selects the catalog row by its displayed text; Single fails if that row is missing
            // or listed twice.
            list.Items.Cast<ListViewItem>().Single(i => i.Text == "AC254-100-A").Selected = true;
            // The selection handler is invoked directly, as the list would on a user's click, so
            // the catalog takes the chosen row before the insert.
            typeof(FX64_LensCatalogControl).GetMethod("lvwLenses_SelectedIndexChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(catalog, new object[] { list, EventArgs.Empty });
            typeof(FX64_LensCatalogControl).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(catalog, new object[] { catalog, EventArgs.Empty });
            // The insert may already close and dispose the dialog, so it is closed only when still
            // alive.
            if (!dialog.IsDisposed) dialog.Close();

            var added = fx.Assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Skip(before).ToList();
            // Two parts are expected, in insert order: the biconvex first, then the meniscus.
            Assert.Equal(new[] { "Biconvex", "Meniscus" }, added.Select(o => o.GetAttribute<string>("FX64_Type")));
            Assert.Equal(new[] { "N-BK7", "N-SF5" }, added.Select(o => o.GetAttribute<string>("FX64_Material")));
            // The biconvex's radius1, radius2, distance and diameter, each rounded to six
            // decimals, in that order.
            Assert.Equal(new[] { 6.28, -4.57, 0.4, 2.54 }, new[] { "radius1", "radius2", "distance", "diameter" }.Select(n => Math.Round(Parameter(added[0], n), 6)));
            // cemented: the meniscus starts where the biconvex ends (its 4 mm), on the optical axis
            Vector meniscus = added[1].Transformation.Translation;
            // The meniscus sits at x 0.4, the biconvex's distance from the line above, with y and
            // z at 0 after rounding to four places.
            Assert.Equal(new[] { 0.4, 0, 0 }, new[] { meniscus.X, meniscus.Y, meniscus.Z }.Select(v => Math.Round(v, 4)));
        }

        [Fact]
        public void DetectorBoxButton_InsertsSixPlanarDetectorsOfTypedSize()
        {
            int before = fx.Assembly.ComponentDefinition.Occurrences.Count;
            fx.App.CommandManager.ControlDefinitions["FX64_LambdaSpect:DetectorBox"].Execute();
            var dialog = System.Windows.Forms.Application.OpenForms.OfType<ralneDex.Dialogs.frmDetectorBox>().Single();
            // Width 3, height 4, depth 5 typed into the box dialog.
            dialog.txtWidth.Text = "3";
            dialog.txtHeight.Text = "4";
            dialog.txtDepth.Text = "5";
            typeof(ralneDex.Dialogs.frmDetectorBox).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
            dialog.Close();

            var added = fx.Assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Skip(before).ToList();
            // Exactly six of the new occurrences must be planar detectors.
            Assert.Equal(6, added.Count(o => o.GetAttribute<string>("FX64_Type") == "LS_DetectorPlanar"));
            // Only the first new detector is measured; it must carry width 3 and height 4.
            Assert.Equal(new[] { 3.0, 4 }, new[] { "width", "height" }.Select(n => Parameter(added[0], n)));
        }

        [Fact]
        public void LengthBox_ConvertsTypedMillimetresToCentimetres()
        {
            // The general settings are application-wide, so the length unit is saved here and put
            // back in the finally block.
            var settings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
            var unit = settings.LengthUnit;
            settings.LengthUnit = UnitsOfMeasure.LengthUnit.Millimeter;
            try
            {
                using (var box = new ralneDex.FX64_Controls.FX64_NumericBox())
                {
                    box.Text = "25";
                    // Typed text is in the chosen unit and Value in centimetres: 25 mm gives 2.5.
                    Assert.Equal(2.5, box.Value, 9);
                    box.Value = 0.4;
                    // The other way round, Value 0.4 shows as "4" millimetres.
                    Assert.Equal("4", box.Text);
                }
            }
            finally { settings.LengthUnit = unit; }
        }

        [Theory]
        [InlineData("Convex", "txtRadius1", "0.5")]      // radius below half the diameter
        [InlineData("Concave", "txtRadius1", "0.5")]
        [InlineData("Meniscus", "txtRadius1", "")]       // empty radius
        [InlineData("Biconcave", "txtDiameter", "0")]
        [InlineData("Convex_Cylinder", "txtRadius1", "0.5")]
        public void LensControl_RefusesImpossibleValue(string key, string box, string text)
        {
            using (var dialog = new frmContentCenter(key))
            {
                TextBox input = All(dialog.currentControl).OfType<TextBox>().Single(t => t.Name == box);
                input.Text = text;
                // The cast fails unless the key's control implements FX64_IGeometricValidation;
                // validateNumbers must return false for each listed input.
                Assert.False(((FX64_IGeometricValidation)dialog.currentControl).validateNumbers(input));
            }
        }

        [Fact]
        public void CoatingEditor_SumOverHundred_SwitchingChartModeShowsQuestionMark()
        {
            using (var dialog = new frmContentCenter("Block"))
            {
                dialog.txtName.Text = "OverBlock";
                Insert(dialog);
            }
            FaceProxy face = Last("Block").SurfaceBodies[1].Faces.Cast<FaceProxy>().First();
            FX64_Utility.InitializeNewItem(face, ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.Coating);
            string lastUsed = new AppSettings().Settings.lastUsedCoating;
            try
            {
                using (var editor = new frmOpticCoating(face))
                {
                    editor.Show();
                    All(editor).OfType<RadioButton>().Single(r => r.Name == "radSimpleCoating").Checked = true;
                    All(editor).OfType<TextBox>().Single(t => t.Name == "txtTransmission").Text = "50";
                    All(editor).OfType<TextBox>().Single(t => t.Name == "txtReflection").Text = "60";
                    // Picks whichever of the two chart mode buttons isn't checked, so the mode
                    // really changes; First throws if both are checked or neither exists.
                    RadioButton mode = All(editor).OfType<RadioButton>().First(r => (r.Name == "radTransmission" || r.Name == "radAbsorption") && !r.Checked);
                    mode.Checked = true;
                    // Transmission 50 and reflection 60 leave 100 − 50 − 60 = −10, and the
                    // absorption box must show "?" instead.
                    Assert.Equal("?", All(editor).OfType<TextBox>().Single(t => t.Name == "txtAbsorption").Text);
                }
            }
            finally
            {
                // Restores the last used coating the editor may have overwritten, as in the test
                // above.
                var settings = new AppSettings();
                settings.Settings.lastUsedCoating = lastUsed;
                settings.Save();
            }
        }

        // A part lacking one parameter the editor reads: an edit of another box still reaches the part.
        [Fact]
        public void OpenedOnOccurrence_PartLackingAParameter_StillTakesEdits()
        {
            // Inserts a grating, whose height model parameter is then deleted from its part before
            // the editor opens.
            using (var dialog = new frmContentCenter("Grating"))
            {
                dialog.txtName.Text = "NoHeightGrating";
                Insert(dialog);
            }
            ComponentOccurrence occ = Last("Grating");
            ((PartComponentDefinition)occ.Definition).Parameters.ModelParameters["height"].Delete();
            // The editor reads a part that now lacks height, and the width edit in it must still
            // reach the part.
            using (var editor = new frmContentCenter(occ))
                All(editor.currentControl).OfType<TextBox>().Single(t => t.Name == "txtWidth").Text = "3";
            Assert.Equal(3, Parameter(occ, "width"), 6);
        }

        [Fact]
        public void OpenedOnOccurrence_SumOverHundred_TickingSimpleCoatingWritesNothing()
        {
            using (var dialog = new frmContentCenter("Block"))
            {
                dialog.txtName.Text = "OverTickBlock";
                Insert(dialog);
            }
            ComponentOccurrence occ = Last("Block");
            // In this case the boxes belong to the content-center dialog opened on the occurrence,
            // not to the face coating editor.
            using (var editor = new frmContentCenter(occ))
            {
                All(editor).OfType<RadioButton>().Single(r => r.Name == "radSimpleCoating").Checked = true;
                All(editor).OfType<TextBox>().Single(t => t.Name == "txtTransmission").Text = "50";
                All(editor).OfType<TextBox>().Single(t => t.Name == "txtReflection").Text = "60";
                // Ticking the coating box comes last, after the over-100 values are typed.
                All(editor).OfType<CheckBox>().Single(c => c.Name == "chkCoating").Checked = true;
                Assert.Equal("?", All(editor).OfType<TextBox>().Single(t => t.Name == "txtAbsorption").Text);
            }
            // No face of the first body may carry a Coating attribute.
            Assert.All(occ.SurfaceBodies[1].Faces.Cast<FaceProxy>(), f => Assert.Null(f.GetAttribute<string>("Coating")));
        }

        // A custom spectrum opened with the light source's Edit: Create empty replaces its waves in
        // the editor, and Cancel leaves the spectrum with the waves it had.
        [Fact]
        public void SpectrumEditor_CancelKeepsTheEditedSpectrumsWaves()
        {
            // A custom spectrum with two waves: 500 at intensity 50 and 600 at intensity 100.
            var spectrum = new OpticData.FX64_Spectrum("CancelledEdit") { IsCustomSpectrum = true };
            spectrum.Waves = new List<OpticData.Wave> { new OpticData.Wave(500, 50), new OpticData.Wave(600, 100) };
            var editor = new frmSpectrumCreator(frmSpectrumCreator.DialogMode.Edit, spectrum);
            editor.Show();
            // Reads a private control of the editor by field name.
            Control Box(string name) => (Control)typeof(frmSpectrumCreator).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
            // Invokes a private click handler of the editor by name, with the editor as sender.
            void Click(string name) => typeof(frmSpectrumCreator).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { editor, EventArgs.Empty });
            Box("txtMinWave").Text = "380";
            Box("txtMaxWave").Text = "780";
            // From 380 to 780 in steps of 100 gives 380, 480, 580, 680 and 780: the five waves
            // checked below.
            Box("txtIncrement").Text = "100";
            Click("cmdCreateEmpty_Click");
            // The count is read from the spectrum object passed in, so Create empty has changed
            // that object itself.
            Assert.Equal(5, spectrum.Waves.Count);
            Click("cmdCancel_Click");
            // Waves flattened to length and intensity pairs must match the two waves set at the
            // start.
            Assert.Equal(new[] { 500.0, 50, 600, 100 }, spectrum.Waves.SelectMany(w => new[] { w.Length, w.Intensity }));
        }

        // The coating editor's clipboard import of a fine-step table of more than 1000 lines
        // takes every line.
        [Fact]
        public void CoatingEditor_ImportsAClipboardTableOfMoreThan1000Lines()
        {
            // A coating with one row: wavelength 400, then 10 and 80.
            var coating = new OpticData.FX64_Coating("ClipboardCoating", new List<OpticData.FX64_CoatingItem> { new OpticData.FX64_CoatingItem(400, 10, 80) });
            string boxes = "";
            // A Windows Forms timer ticks on the UI thread's message loop, so it can close a modal
            // box shown by the import.
            var closer = new Timer { Interval = 200 };
            // Closes every open form whose type is named MessageBoxForm and appends its caption
            // text to boxes.
            closer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => { boxes += f.Text; f.Close(); });
            closer.Start();
            try
            {
                // 1200 tab-separated lines with wavelengths 300 to 1499, each followed by 10 and
                // 80, joined with CRLF.
                Clipboard.SetText(string.Join("\r\n", Enumerable.Range(0, 1200).Select(i => (300 + i) + "\t10\t80")));
                using (var editor = new ralneDex.Dialogs.frmCoatingCreator(coating, ralneDex.Dialogs.frmCoatingCreator.DialogMode.Edit))
                {
                    typeof(ralneDex.Dialogs.frmCoatingCreator).GetMethod("cmdImportClipboard_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { editor, EventArgs.Empty });
                    // Exactly 1200 rows: every pasted line is taken, and the original single row
                    // isn't left alongside them.
                    Assert.Equal(1200, editor.CurrentCoating.CoatingData.Count);
                }
            }
            finally { closer.Dispose(); }
            // An empty string means the timer closed no message box during the import.
            Assert.Equal("", boxes);
        }

        // A custom coating opened with Edit: its columns swapped in the editor, then Cancel leaves
        // the coating with the data it had.
        [Fact]
        public void CoatingEditor_CancelKeepsTheEditedCoatingsData()
        {
            var coating = new OpticData.FX64_Coating("CancelledCoating", new List<OpticData.FX64_CoatingItem> { new OpticData.FX64_CoatingItem(400, 10, 80) });
            var editor = new ralneDex.Dialogs.frmCoatingCreator(coating, ralneDex.Dialogs.frmCoatingCreator.DialogMode.Edit);
            editor.Show();
            void Click(string name) => typeof(ralneDex.Dialogs.frmCoatingCreator).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { editor, EventArgs.Empty });
            // Swaps the editor's columns, then cancels.
            Click("cmdSwitch_Click");
            Click("cmdCancel_Click");
            // The first row must still have wavelength 400 and reflection 10, as constructed.
            Assert.Equal(new[] { 400.0, 10 }, new[] { coating.CoatingData[0].Wavelength, coating.CoatingData[0].Reflection });
        }

        // A coating with no data opened in the editor: after Create empty, Transmission swapped with
        // Reflection gives full reflection.
        [Fact]
        public void CoatingEditor_OpenedEmpty_SwapsColumnsAfterCreateEmpty()
        {
            var coating = new OpticData.FX64_Coating("EmptyCoating", new List<OpticData.FX64_CoatingItem>());
            // The coating starts with no rows and is opened in EditCopy mode.
            using (var editor = new ralneDex.Dialogs.frmCoatingCreator(coating, ralneDex.Dialogs.frmCoatingCreator.DialogMode.EditCopy))
            {
                editor.Show();
                void Click(string name) => typeof(ralneDex.Dialogs.frmCoatingCreator).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { editor, EventArgs.Empty });
                Click("cmdCreateEmpty_Click");
                // The first column is set to Transmission before the swap, so the swap exchanges
                // transmission and reflection.
                All(editor).OfType<ComboBox>().Single(c => c.Name == "cmbColumn1").SelectedItem = "Transmission";
                Click("cmdSwitch_Click");
                // Reflection 100 in the first row is the full reflection the comment above names.
                Assert.Equal(100, editor.CurrentCoating.CoatingData[0].Reflection);
            }
        }

        // A detector side with many decimal places (e.g. from a fitted face) still gets the
        // detector image reshaped to the ratio of its sides.
        [Fact]
        public void DetectorPlanar_SideWithManyDecimals_ReshapesTheImage()
        {
            using (var dialog = new frmContentCenter("LS_DetectorPlanar"))
            {
                // A height with eight decimals next to a width of 50.
                All(dialog.currentControl).OfType<TextBox>().Single(t => t.Name == "txtHeight").Text = "1.23456789";
                All(dialog.currentControl).OfType<TextBox>().Single(t => t.Name == "txtWidth").Text = "50";
                dialog.txtName.Text = "DetectorDecimals";
                Insert(dialog);
            }
            var part = (PartDocument)Last("LS_DetectorPlanar").Definition.Document;
            // The image behind the first sketch image of the part's "Detector" sketch; the using
            // block releases the file after reading.
            using (var img = System.Drawing.Image.FromFile(part.ComponentDefinition.Sketches["Detector"].SketchImages[1].ReferencedFileDescriptor.FullFileName))
                Assert.Equal(new[] { 12, 512 }, new[] { img.Width, img.Height }.OrderBy(x => x));
        }

        [Fact]
        public void NumericBox_SetFromCode_LeavesTheFocusWhereItIs()
        {
            using (var form = new Form())
            {
                var name = new TextBox();
                var box = new ralneDex.FX64_Controls.FX64_NumericBox();
                form.Controls.Add(name);
                form.Controls.Add(box);
                // The form is shown so its controls can take focus.
                form.Show();
                name.Focus();
                // The value is set from code, not typed.
                box.Value = 5;
                Assert.True(name.Focused);
            }
        }

        [Fact]
        public void RayDataNumericBox_SetFromCode_LeavesTheFocusWhereItIs()
        {
            using (var form = new Form())
            {
                var name = new TextBox();
                // Same check for the numeric box type in the SysaTra namespace.
                var box = new SysaTra.FX64_NumericBox();
                form.Controls.Add(name);
                form.Controls.Add(box);
                form.Show();
                name.Focus();
                box.Value = 5;
                Assert.True(name.Focused);
            }
        }

        [Fact]
        public void PlanarDetectorKey_RegistersTheDetectorOnce()
        {
            // The application's detector list is counted before the insert.
            int before = FX64_Utility.LambdaSpectApplication.Detectors.Count;
            using (var dialog = new frmContentCenter("LS_DetectorPlanar"))
            {
                dialog.txtName.Text = "OnceDetectorJob";
                Insert(dialog);
            }
            // One planar detector insert must add exactly one entry.
            Assert.Equal(before + 1, FX64_Utility.LambdaSpectApplication.Detectors.Count);
        }

        [Fact]
        public void IESLightSource_GridDump_GoesToTheTempFolder()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "IES.txt");
            // Deleting first keeps a file left over from an earlier run from satisfying the check;
            // File.Delete doesn't throw when the file is absent.
            System.IO.File.Delete(file);
            using (var control = new FX64_IESLightSource())
                typeof(FX64_IESLightSource).GetMethod("fX64_ButtonMiddle1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { control, EventArgs.Empty });
            // The written grid dump must have exactly 361 lines.
            Assert.Equal(361, System.IO.File.ReadAllLines(file).Length);
        }

        [Fact]
        public void ConcaveLens_AssignedParameterList_TakesTheTypedRadius()
        {
            using (var lens = new FX64_ConcaveLens())
            {
                var list = new List<FX64_Parameter> { new FX64_Parameter("radius1", 3), new FX64_Parameter("distance", 0.5), new FX64_Parameter("diameter", 2) };
                // The control is given a list the test keeps a reference to.
                lens.ControlParameters = list;
                lens.txtRadius1.Text = "4";
                // Typing 4 must change the first entry of that same list, without any insert.
                Assert.Equal(4, list[0].Value);
            }
        }

        [Fact]
        public void ConcaveLens_RefusedRadius_IsNotInserted()
        {
            using (var dialog = new frmContentCenter("Concave"))
            {
                All(dialog.currentControl).OfType<TextBox>().Single(t => t.Name == "txtRadius1").Text = "0.5";
                dialog.txtName.Text = "ConcaveRefused";
                Insert(dialog);
            }
            // The newest Concave occurrence must hold radius1 3 and not the refused 0.5.
            Assert.Equal(3, Parameter(Last("Concave"), "radius1"), 6);
        }
    }
}
