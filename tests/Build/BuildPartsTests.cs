/*
 * Runs the build's helper parts from the outside. The RegistryFreeAddin program is loaded and its
 * entry point invoked with argument arrays, and the Debugger log writer runs in a scratch working
 * directory. Catalog and geometry types are sent through XmlSerializer or the GeometryDefinitions
 * XML helpers and compared after the round trip. Each test that writes files gets its own folder
 * from TempDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Xunit;

namespace Tests.Build
{
    public class BuildPartsTests
    {
        static string TempDir()
        {
            // The GUID in "N" form (32 hex digits, no hyphens) gives every call a distinct folder,
            // so tests running side by side never write into the same place.
            string dir = Path.Combine(Path.GetTempPath(), "sci-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static void RunRegistryFreeAddin(params string[] args)
        {
            // The program is loaded from the test output folder and its entry point is called in
            // this process, so its files appear before the asserts run. args is wrapped as the
            // single parameter, so the entry point must take one string array.
            Assembly exe = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RegistryFreeAddin.exe"));
            exe.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void RegistryFreeAddin_WritesManifestIntoNewFolder()
        {
            // The Addins subfolder does not exist yet, so this also checks that the program
            // creates the missing folders for the manifest path.
            string manifest = Path.Combine(TempDir(), "Addins", "ralneDex.addin");
            RunRegistryFreeAddin(manifest, "LambdaSpect", "{1F9B3C2A-0000-4000-8000-000000000009}", "/opt/ralneDex.dll");

            var doc = System.Xml.Linq.XDocument.Load(manifest);
            Assert.Equal("Standard", (string)doc.Root.Attribute("Type"));
            Assert.Equal("{1F9B3C2A-0000-4000-8000-000000000009}", (string)doc.Root.Element("ClassId"));
            Assert.Equal("/opt/ralneDex.dll", (string)doc.Root.Element("Assembly"));
            Assert.Equal("1", (string)doc.Root.Element("LoadOnStartUp"));
        }

        [Fact]
        public void RegistryFreeAddin_OtherArgumentCountWritesNothing()
        {
            string dir = TempDir();
            // Three arguments instead of the four used above. The scratch folder must stay empty
            // afterwards, so neither the file nor any folder may be created.
            RunRegistryFreeAddin(Path.Combine(dir, "x.addin"), "LambdaSpect", "{id}");
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }

        [Fact]
        public void Debugger_AppendsLines()
        {
            string old = Environment.CurrentDirectory;
            // debug.log is opened relative to the current directory, so the directory is switched
            // to an empty folder and restored in finally for the tests that follow.
            Environment.CurrentDirectory = TempDir();
            try
            {
                Debugger.Debugger.WriteLine("first");
                Debugger.Debugger.WriteLine(42);
                // Both calls land in the same file, one line each, and the int 42 is written as
                // its text form.
                Assert.Equal(new[] { "first", "42" }, File.ReadAllLines("debug.log"));
            }
            finally { Environment.CurrentDirectory = old; }
        }

        [Fact]
        public void Catalog_RoundTripsThroughXmlSerialization()
        {
            var maker = new Catalog.Manufacturer("Maker");
            maker.Glasses.Add(new Catalog.Glass { Name = "N-BK7", nd = 1.5168 });
            maker.Glasses.Add(new Catalog.Glass { Name = "SF11", nd = 1.7847 });
            var sun = new Catalog.Spectrum("Sun", 100);
            sun.Waves.Add(new Catalog.Wave(700, 0.8));
            // The waves are added out of order (700, then 380), yet the range must come back as
            // (380, 700). This shows it is the minimum and maximum, not the first and last
            // entries.
            sun.Waves.Add(new Catalog.Wave(380, 0.2));

            var back = RoundTrip(new List<Catalog.Manufacturer> { maker });
            var backSpectrum = RoundTrip(sun);

            // ChemicalSymbol is never set here, yet N-BK7 must come back as BK, and exactly one
            // glass (SF11) must be listed under SF.
            Assert.Equal(Catalog.ChemicalSymbolEnum.BK, back[0].GetGlass("N-BK7").ChemicalSymbol);
            Assert.Single(back[0].GetGlasses(Catalog.ChemicalSymbolEnum.SF));
            Assert.Equal(1.7847, back[0].GetGlass("SF11").nd);
            backSpectrum.GetWavelengthRange(out double min, out double max);
            Assert.Equal((380.0, 700.0), (min, max));
            Assert.Equal(0.8, backSpectrum.Waves[0].Intensity);
        }

        /// <summary>
        /// Serializes to an in-memory string and reads it back with the same serializer, so the
        /// asserts look at a separate copy of the object graph.
        /// </summary>
        static T RoundTrip<T>(T value)
        {
            var ser = new XmlSerializer(typeof(T));
            var text = new StringWriter();
            ser.Serialize(text, value);
            return (T)ser.Deserialize(new StringReader(text.ToString()));
        }

        [Fact]
        public void GeometryDefinitions_AssemblyRoundTripsAsXmlAndBytes()
        {
            var asm = new GeometryDefinitions.Assembly { Name = "Bench", Transformation = new double[] { 1, 0, 0, 5 } };
            asm.Parts.Add(new GeometryDefinitions.Part { Name = "Lens" });
            asm.SubAssemblies.Add(new GeometryDefinitions.Assembly { Name = "Holder" });
            asm.AllWavelengths.Add(550);
            string file = Path.Combine(TempDir(), "model.xml");

            GeometryDefinitions.XML.writeXML(asm, file);
            var fromXml = GeometryDefinitions.XML.readXML<GeometryDefinitions.Assembly>(file);
            var fromBytes = GeometryDefinitions.XML.readByteArray<GeometryDefinitions.Assembly>(GeometryDefinitions.XML.writeByteArray(asm));

            // The same checks run on both copies: the one read from the file and the one rebuilt
            // from the byte array.
            foreach (var back in new[] { fromXml, fromBytes })
            {
                Assert.Equal("Bench", back.Name);
                Assert.Equal(5, back.Transformation[3]);
                Assert.Equal("Lens", back.Parts[0].Name);
                Assert.Equal("Holder", back.SubAssemblies[0].Name);
                Assert.Equal(550, back.AllWavelengths[0]);
            }
        }

        [Fact]
        public void GeometryDefinitions_ReadByteArrayRefusesTypesOutsideTheModel()
        {
            // StringBuilder is not a model type. Writing it still gives bytes, but reading those
            // bytes back must give null instead of an object.
            var bytes = GeometryDefinitions.XML.writeByteArray(new System.Text.StringBuilder("Bench"));

            Assert.NotNull(bytes);
            Assert.Null(GeometryDefinitions.XML.readByteArray<System.Text.StringBuilder>(bytes));
        }
    }
}
