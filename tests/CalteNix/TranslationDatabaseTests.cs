/*
 * Drives the translation database class Trans, and the import and list windows built on it,
 * through their public methods. Private members are reached through the reflection helpers Get,
 * Set and Invoke. Database builds each test's data from rows of strings whose first row names the
 * languages, and points DataEntities at a file in a per-test temporary folder. Translate wraps
 * GetTranslatedString and reports the lookup status. The tests belong to one xUnit collection, so
 * they run one after another; several of them set static members such as
 * TORDARIX_Utility.SourceLanguage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CalteNix;
using TalvaVio;
using Xunit;
using Status = TalvaVio.LogTranslationItem.LogTranslationStatus;

namespace Tests.CalteNix
{
    /// <summary>The translation database (Trans) kept in a file of its own per test.</summary>
    [Collection("CalteNix")]
    public class TranslationDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// folder and database file.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "caltenix-" + Guid.NewGuid().ToString("N"));

        public TranslationDatabaseTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            new Trans().DataEntities = "";
            Directory.Delete(dir, true);
        }

        Trans Database(params string[][] rows)
        {
            // rows[0] is the language list. Each later row becomes one entity, with one
            // localization per column in the same order, all tagged "test". A row longer than
            // rows[0] would index past the end of rows[0].
            var trans = new Trans { DataEntities = Path.Combine(dir, "TranslationsEntities.xml") };
            // Entities and Languages are assigned after DataEntities, so the test starts from
            // exactly the rows given here.
            trans.Entities = new List<FX64Entity>();
            trans.Languages = rows[0].ToList();
            foreach (string[] row in rows.Skip(1))
            {
                var ent = new FX64Entity();
                for (int i = 0; i < row.Length; i++) ent.AddNewLocalization(rows[0][i], row[i], "test");
                trans.Entities.Add(ent);
            }
            return trans;
        }

        [Fact]
        public void DatabaseIsSavedAndReadBack()
        {
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Schraube" });
            // Nut/Mutter is added beside the Screw row built above, so the reloaded database must
            // hold two entities.
            trans.AddNewString("Nut", "English", false, "Mutter", "German");
            trans.Save();

            // A second Trans pointed at the same file reads the saved data. The checks below
            // therefore see what reached the disk, not the first object's memory.
            var again = new Trans { DataEntities = trans.DataEntities };
            Assert.Equal(new[] { "English", "German" }, again.Languages);
            Assert.Equal("Mutter", Translate(again, "Nut", "English", "German", out Status status));
            Assert.Equal(Status.SuccessfulTranslation, status);
            Assert.Equal(2, again.Entities.Count);
        }

        [Fact]
        public void SaveThatCannotWriteTheFileKeepsTheDatabaseDirty()
        {
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Schraube" });
            // Pointing DataEntities at the folder itself makes writing the file fail. Dirty must
            // still be true after that failed Save.
            trans.DataEntities = dir;
            trans.Dirty = true;
            trans.Save();
            Assert.True(trans.Dirty);
        }

        [Theory]
        [InlineData("Screw", "English", "French", "Vis", Status.SuccessfulTranslation)]
        [InlineData("Schraube", "German", "English", "Screw", Status.SuccessfulTranslation)]
        [InlineData(" Screw ", "English", "German", "Schraube", Status.SuccessfulTranslation)]
        [InlineData("Washer", "English", "German", "Washer", Status.MissingTranslation)]
        [InlineData("Nut", "English", "French", "Nut", Status.MissingTranslation)]
        [InlineData("Length 25 mm", "English", "German", "Länge 25 mm", Status.SuccessfulTranslation)]
        [InlineData("12.5", "English", "German", "12.5", Status.NeutralText)]
        public void LookupUsesSourceAndTargetLanguage(string text, string source, string target, string expected, Status expectedStatus)
        {
            // Three languages and three entities. Nut has no French text (NOT_TRANSLATED), and the
            // third entity holds a [VAR] placeholder. Traced cases: " Screw " is found after
            // trimming. "Length 25 mm" matches "Length [VAR] mm" and carries 25 into "Länge 25
            // mm". "Washer" is unknown and Nut has no French, so both come back unchanged with
            // MissingTranslation. "12.5" is reported as NeutralText.
            Trans trans = Database(new[] { "English", "German", "French" },
                                   new[] { "Screw", "Schraube", "Vis" },
                                   new[] { "Nut", "Mutter", Trans.NOT_TRANSLATED },
                                   new[] { "Length [VAR] mm", "Länge [VAR] mm", "Longueur [VAR] mm" });

            Assert.Equal(expected, Translate(trans, text, source, target, out Status status));
            Assert.Equal(expectedStatus, status);
        }

        [Fact]
        public void NeutralStringsStayTheSameInEveryLanguage()
        {
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Schraube" });
            // Passing true makes ISO 4017 neutral as it is added. M10 is added as ordinary text,
            // so it reports MissingTranslation until SetNeutral is called below.
            trans.AddNewString("ISO 4017", "English", true);
            TORDARIX_Utility.SourceLanguage = "English";
            trans.AddNewString("M10", "English", false);
            Assert.Equal(Status.MissingTranslation, Lookup(trans, "M10"));

            trans.GetEntity("M10").SetNeutral(trans, true);

            Assert.Equal(Status.NeutralText, Lookup(trans, "ISO 4017"));
            Assert.Equal(Status.NeutralText, Lookup(trans, "M10"));
            Assert.True(trans.GetEntity("M10").IsNeutral);
            Assert.False(trans.GetEntity("Screw").IsNeutral);

            // A language added later leaves neutral texts usable: M10 comes back unchanged as
            // NeutralText in French. Ordinary texts such as Screw start with no French
            // translation.
            trans.AddLanguage("French");
            Assert.Equal("M10", Translate(trans, "M10", "English", "French", out Status status));
            Assert.Equal(Status.NeutralText, status);
            Assert.Equal(Status.MissingTranslation, Lookup(trans, "Screw", "French"));
        }

        [Fact]
        public void RemovedLanguageIsTakenOutOfEveryExpression()
        {
            Trans trans = Database(new[] { "English", "German", "French" },
                                   new[] { "Screw", "Schraube", "Vis" },
                                   new[] { "Nut", "Mutter", "Ecrou" });
            // No Save call follows. The reload below expects RemoveLanguage to have written the
            // file itself, with the French column still matched to the right texts.
            trans.RemoveLanguage("German");

            var again = new Trans { DataEntities = trans.DataEntities };
            Assert.Equal(new[] { "English", "French" }, again.Languages);
            Assert.Equal("Vis", Translate(again, "Screw", "English", "French", out _));
            Assert.Equal("Ecrou", Translate(again, "Nut", "English", "French", out _));
        }

        static Status Lookup(Trans trans, string text, string target = "German")
        {
            // The source is always English. Only the target changes, and it is German unless
            // given.
            Translate(trans, text, "English", target, out Status status);
            return status;
        }

        /// <summary>
        /// Each case's last line has a different separator inside its cells (a comma, or a
        /// semicolon in the comma case). Splitting at the wrong character would break "Nut, M10"
        /// into extra columns.
        /// </summary>
        [Theory]
        [InlineData("radTab", "English\tGerman", "Screw\tSchraube", "Nut, M10\tMutter, M10")]
        [InlineData("radComma", "English,German", "Screw,Schraube", "Nut; M10,Mutter; M10")]
        [InlineData("radSemicolon", "English;German", "Screw;Schraube", "Nut, M10;Mutter, M10")]
        public void ImportSplitsTheColumnsAtTheChosenDelimiter(string delimiter, params string[] lines)
        {
            string file = Path.Combine(dir, "import.txt");
            // Encoding.Unicode writes UTF-16 with a byte order mark. The first line is the header
            // of language names.
            File.WriteAllLines(file, lines, Encoding.Unicode);
            // The existing German text Bolzen differs from the file's Schraube, so the overwrite
            // option checked below must replace it.
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Bolzen" });

            var import = new TalvaVio.UI.frmImport(false, trans);
            Set(import, "sFileName", file);
            Get<RadioButton>(import, "radOverwrite").Checked = true;
            // radTab is cleared before the chosen button is checked. In the radTab case it simply
            // ends up checked again.
            Get<RadioButton>(import, "radTab").Checked = false;
            Get<RadioButton>(import, delimiter).Checked = true;
            // The private ReadFile fills the form from sFileName. The OK handler is then called
            // with a null sender, as a click would call it, to apply the data to the database.
            Invoke(import, "ReadFile");
            Invoke(import, "cmdOK_Click", null, EventArgs.Empty);

            Assert.Equal(DialogResult.OK, import.DialogResult);
            Assert.Equal("Schraube", Translate(trans, "Screw", "English", "German", out _));
            string nut = delimiter == "radComma" ? "Nut; M10" : "Nut, M10";
            Assert.Equal(delimiter == "radComma" ? "Mutter; M10" : "Mutter, M10", Translate(trans, nut, "English", "German", out _));
        }

        [Fact]
        public void ImportKeepsExistingTextsUnlessOverwriteIsChosen()
        {
            string file = Path.Combine(dir, "import.txt");
            File.WriteAllLines(file, new[] { "English\tGerman", "Screw\tSchraube", "Nut\tMutter" }, Encoding.Unicode);
            // Screw already has German text, while Nut holds only the NOT_TRANSLATED marker. With
            // "overwrite empty" chosen, only Nut takes the file's value and Screw keeps Bolzen.
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Bolzen" }, new[] { "Nut", Trans.NOT_TRANSLATED });

            var import = new TalvaVio.UI.frmImport(false, trans);
            Set(import, "sFileName", file);
            Get<RadioButton>(import, "radOverwriteEmpty").Checked = true;
            Invoke(import, "ReadFile");
            Invoke(import, "cmdOK_Click", null, EventArgs.Empty);

            Assert.Equal("Bolzen", Translate(trans, "Screw", "English", "German", out _));
            Assert.Equal("Mutter", Translate(trans, "Nut", "English", "German", out _));
        }

        [Fact]
        public void ImportReadsAPlainUtf8FileWithoutByteOrderMark()
        {
            string file = Path.Combine(dir, "import.csv");
            // UTF-8 without a byte order mark, so ö and ß must still decode correctly. importData
            // must hold only the one data row, not the header line.
            File.WriteAllLines(file, new[] { "English\tGerman", "Size\tGröße" }, new UTF8Encoding(false));
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Schraube" });

            var import = new TalvaVio.UI.frmImport(false, trans);
            Set(import, "sFileName", file);
            Invoke(import, "ReadFile");

            Assert.Equal(new[] { "Size", "Größe" }, Get<List<List<string>>>(import, "importData").Single());
        }

        [Fact]
        public void TrialImportsTheFirstFiveExpressions()
        {
            string file = Path.Combine(dir, "import.txt");
            // One header line plus eight rows, Part 1 to Part 8. In trial mode only the first five
            // are imported, so 1 existing entity + 5 = 6, and Part 6 must be absent.
            File.WriteAllLines(file, new[] { "English\tGerman" }.Concat(Enumerable.Range(1, 8).Select(i => "Part " + i + "\tTeil " + i)), Encoding.Unicode);
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Schraube" });

            var import = new TalvaVio.UI.frmImport(true, trans);
            Set(import, "sFileName", file);
            // the trial notice is confirmed as a user would
            using (var confirm = new Timer { Interval = 200 })
            {
                // ReadFile shows a modal message in trial mode. This timer's ticks are still
                // handled inside that dialog's message loop, so it can close every open
                // MessageBoxForm and let ReadFile return.
                confirm.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
                confirm.Start();
                Invoke(import, "ReadFile");
            }
            Invoke(import, "cmdOK_Click", null, EventArgs.Empty);

            Assert.Equal(6, trans.Entities.Count);
            Assert.True(trans.EntityExists("Part 5", "English", "German"));
            Assert.False(trans.EntityExists("Part 6", "English"));
        }

        [Fact]
        public void FindBoxOfTheDatabaseWindowFiltersAsYouType()
        {
            Trans trans = Database(new[] { "English", "German" }, new[] { "Screw", "Schraube" }, new[] { "Washer", "Scheibe" }, new[] { "Nut", "Mutter" });
            TORDARIX_Utility.SourceLanguage = "English";
            TORDARIX_Utility.TargetLanguage = "German";
            // Show lays out the tool strip, so the width and position checks below see real
            // bounds.
            var window = new frmTranslations(trans, "");
            window.Show();
            var find = Get<ToolStripTextBox>(window, "txtFind");
            // The find box must be at least 150 pixels wide, and the close button must start at or
            // right of the find box's right edge.
            Assert.True(find.TextBox.Width >= 150, "find box " + find.TextBox.Width + " px wide");
            Assert.True(Get<ToolStripButton>(window, "tspClose").Bounds.Left >= find.Bounds.Right);

            // "sch" matches the German column (Schraube, Scheibe). The list therefore keeps Screw
            // and Washer, shown by their English text, while Nut (Mutter) drops out.
            find.TextBox.Text = "sch";
            Assert.Equal(new[] { "Screw", "Washer" }, Get<ListView>(window, "lvwTranslations").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
            window.Close();
        }

        internal static string Translate(Trans trans, string text, string source, string target, out Status status)
        {
            // status starts as Untested and is passed by ref, so the caller sees what the lookup
            // set. false is passed as the fourth argument in every lookup made here.
            status = Status.Untested;
            return trans.GetTranslatedString(text, source, target, false, ref status);
        }

        static T Get<T>(object o, string name)
        {
            // Reads a private instance field by name. A name that does not exist gives a null
            // FieldInfo, so the call ends in a NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }

        static void Invoke(object o, string name, params object[] args)
        {
            // An empty argument list is passed as null, which reflection accepts for parameterless
            // methods such as ReadFile.
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args.Length == 0 ? null : args);
        }
    }
}
