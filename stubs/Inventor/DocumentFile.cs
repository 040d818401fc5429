// Stands in for the CAD system's document files (namespace Inventor): the stand-in's own plain XML
// format, written by Save/SaveAs and read by Documents.Open. It keeps the document type, the
// property sets, the attribute sets of the document and of its occurrences (their faces' and
// sub-occurrences' too), and the occurrences (file, name, transformation, state). Other parts of
// the stand-in add what they keep through Writers/Readers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
    internal static partial class DocumentFile
    {
        internal const string RootName = "CadStandInDocument";

        /// <summary>Further sections: each writer adds its element to the root; each reader reads it back.</summary>
        internal static readonly List<Action<Document, XElement>> Writers = new List<Action<Document, XElement>>();
        internal static readonly List<Action<Document, XElement>> Readers = new List<Action<Document, XElement>>();

        static DocumentFile()
        {
            Writers.Add(ParameterFile.Write);
            Readers.Add(ParameterFile.Read);
            Writers.Add(ModelFile.Write);
            Readers.Add(ModelFile.Read);
            Writers.Add(DrawingFile.Write);
            Readers.Add(DrawingFile.Read);
            Writers.Add(SketchFile.Write); Readers.Add(SketchFile.Read);
            Writers.Add(FaceSketchFile.Write); Readers.Add(FaceSketchFile.Read);
            Writers.Add(Sketch3DFile.Write); Readers.Add(Sketch3DFile.Read);
            Writers.Add(AssemblyFile.Write); Readers.Add(AssemblyFile.Read);
        }

        internal static DocumentTypeEnum TypeOfExtension(string path)
        {
            switch (System.IO.Path.GetExtension(path ?? "").ToLowerInvariant())
            {
                case ".iam": return DocumentTypeEnum.kAssemblyDocumentObject;
                case ".idw":
                case ".dwg": return DocumentTypeEnum.kDrawingDocumentObject;
                case ".ipn": return DocumentTypeEnum.kPresentationDocumentObject;
                case ".ipt": return DocumentTypeEnum.kPartDocumentObject;
                default: return DocumentTypeEnum.kUnknownDocumentObject;
            }
        }

        internal static bool IsOwnFile(string path)
        {
            try
            {
                path = Documents.Normalize(path);
                if (!File.Exists(path)) return false;
                using (var reader = new StreamReader(path))
                {
                    char[] head = new char[200];
                    int n = reader.Read(head, 0, head.Length);
                    return new string(head, 0, n).Contains("<" + RootName);
                }
            }
            catch { return false; }
        }

        private static string Text(object value, out string type)
        {
            switch (value)
            {
                case null: type = "null"; return "";
                case string s: type = "string"; return s;
                case bool b: type = "bool"; return b ? "true" : "false";
                case int i: type = "int"; return i.ToString(CultureInfo.InvariantCulture);
                case double d: type = "double"; return d.ToString("R", CultureInfo.InvariantCulture);
                case float f: type = "double"; return ((double)f).ToString("R", CultureInfo.InvariantCulture);
                case DateTime t: type = "date"; return t.ToString("o", CultureInfo.InvariantCulture);
                case byte[] bytes: type = "bytes"; return Convert.ToBase64String(bytes);
                default:
                    if (value is IConvertible c) { type = "double"; try { return c.ToDouble(CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture); } catch { } }
                    type = "string"; return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object Value(string text, string type)
        {
            switch (type)
            {
                case "null": return null;
                case "bool": return text == "true";
                case "int": return int.Parse(text, CultureInfo.InvariantCulture);
                case "double": return double.Parse(text, CultureInfo.InvariantCulture);
                case "date": return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "bytes": return Convert.FromBase64String(text);
                default: return text;
            }
        }

        internal static XElement ValueElement(string name, object value)
        {
            string type;
            string text = Text(value, out type);
            return new XElement(name, new XAttribute("Type", type), text);
        }

        internal static object ReadValue(XElement e)
        {
            return Value(e.Value, (string)e.Attribute("Type") ?? "string");
        }

        internal static XElement WriteAttributeSets(InventorObject owner)
        {
            var sets = new XElement("AttributeSets");
            if (!owner.HasAttributeSets) return sets;
            foreach (AttributeSet set in owner.AttributeSets.items)
            {
                var s = new XElement("Set", new XAttribute("Name", set.Name), new XAttribute("CopyWithOwner", set.CopyWithOwner));
                foreach (Attribute a in set.items)
                {
                    var e = ValueElement("Attribute", a.Value);
                    e.Add(new XAttribute("Name", a.Name), new XAttribute("ValueType", a.ValueType.ToString()));
                    s.Add(e);
                }
                sets.Add(s);
            }
            return sets;
        }

        internal static void ReadAttributeSets(InventorObject owner, XElement sets)
        {
            if (sets == null) return;
            foreach (XElement s in sets.Elements("Set"))
            {
                AttributeSet set = owner.AttributeSets.Add((string)s.Attribute("Name"), (bool?)s.Attribute("CopyWithOwner") ?? false);
                foreach (XElement a in s.Elements("Attribute"))
                {
                    ValueTypeEnum vt;
                    Enum.TryParse((string)a.Attribute("ValueType"), out vt);
                    set.Add((string)a.Attribute("Name"), vt, ReadValue(a));
                }
            }
        }

        private static string MatrixText(Matrix m)
        {
            double[] data = null;
            m.GetMatrixData(ref data);
            return string.Join(" ", data.Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static Matrix MatrixOf(string text)
        {
            var m = new Matrix();
            if (string.IsNullOrEmpty(text)) return m;
            double[] data = text.Split(' ').Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
            m.PutMatrixData(ref data);
            return m;
        }

        /// <summary>A reference written relative to the document's folder when it lies below it.</summary>
        private static string Relative(string folder, string file)
        {
            if (string.IsNullOrEmpty(file)) return "";
            string full = Documents.Normalize(file);
            if (!string.IsNullOrEmpty(folder) && full.StartsWith(folder + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal))
                return full.Substring(folder.Length + 1);
            return full;
        }

        internal static void Write(Document doc, string path)
        {
            string folder = System.IO.Path.GetDirectoryName(Documents.Normalize(path));
            var root = new XElement(RootName, new XAttribute("Type", doc.DocumentType.ToString()), new XAttribute("InternalName", doc.InternalName));

            var propertySets = new XElement("PropertySets");
            foreach (PropertySet set in doc.PropertySets.items)
            {
                var s = new XElement("Set", new XAttribute("Name", set.Name), new XAttribute("DisplayName", set.DisplayName), new XAttribute("InternalName", set.InternalName));
                foreach (Property p in set.items)
                {
                    var e = ValueElement("Property", p.Value);
                    e.Add(new XAttribute("Name", p.Name), new XAttribute("Id", p.PropId));
                    s.Add(e);
                }
                propertySets.Add(s);
            }
            root.Add(propertySets);
            root.Add(WriteAttributeSets(doc));

            if (doc is AssemblyDocument asm)
            {
                var occs = new XElement("Occurrences");
                foreach (ComponentOccurrence o in asm.ComponentDefinition.Occurrences.items)
                {
                    if (string.IsNullOrEmpty(o.DefinitionDocument.FullFileName))
                        throw new InvalidOperationException("Save the document of occurrence '" + o.Name + "' first.");
                    var e = new XElement("Occurrence",
                        new XAttribute("Name", o.Name),
                        new XAttribute("File", Relative(folder, o.DefinitionDocument.FullFileName)),
                        new XAttribute("Matrix", MatrixText(o.Transformation)),
                        new XAttribute("Suppressed", o.Suppressed),
                        new XAttribute("Visible", o.Visible),
                        new XAttribute("Grounded", o.Grounded));
                    e.Add(OccurrenceAttributes(o));
                    occs.Add(e);
                }
                root.Add(occs);
            }

            foreach (var writer in Writers) writer(doc, root);

            string dir = System.IO.Path.GetDirectoryName(Documents.Normalize(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            new XDocument(root).Save(Documents.Normalize(path));
        }

        internal static Document Read(string path)
        {
            XElement root;
            try { root = XDocument.Load(path).Root; }
            catch (Exception e) { throw new IOException("Not a file of the CAD stand-in: " + path, e); }
            if (root == null || root.Name != RootName) throw new IOException("Not a file of the CAD stand-in: " + path);
            string folder = System.IO.Path.GetDirectoryName(path);

            DocumentTypeEnum type;
            Enum.TryParse((string)root.Attribute("Type"), out type);
            Document doc = Document.Create(type);
            doc.fullFileName = path;
            if (root.Attribute("InternalName") != null) doc.InternalName = (string)root.Attribute("InternalName");

            var propertySets = root.Element("PropertySets");
            if (propertySets != null)
                foreach (XElement s in propertySets.Elements("Set"))
                {
                    PropertySet set = null;
                    foreach (PropertySet existing in doc.PropertySets.items)
                        if (existing.Name == (string)s.Attribute("Name")) set = existing;
                    if (set == null) set = doc.PropertySets.Add((string)s.Attribute("Name"), (string)s.Attribute("InternalName"));
                    foreach (XElement p in s.Elements("Property"))
                    {
                        Property prop = set.items.FirstOrDefault(x => x.Name == (string)p.Attribute("Name"));
                        if (prop == null) set.Add(ReadValue(p), (string)p.Attribute("Name"), (int)p.Attribute("Id"));
                        else prop.Value = ReadValue(p);
                    }
                }
            ReadAttributeSets(doc, root.Element("AttributeSets"));

            if (doc is AssemblyDocument asm && root.Element("Occurrences") != null)
                foreach (XElement e in root.Element("Occurrences").Elements("Occurrence"))
                {
                    string file = (string)e.Attribute("File");
                    // as the CAD system does, a file-resolution handler may send the reference elsewhere
                    file = Application.Current.FileAccessEvents.Resolve(file) ?? file;
                    if (!System.IO.Path.IsPathRooted(file)) file = System.IO.Path.Combine(folder, file);
                    Document part = Application.Current.Documents.Open(file, false);
                    ComponentOccurrence o = asm.ComponentDefinition.Occurrences.Place(part, MatrixOf((string)e.Attribute("Matrix")), (string)e.Attribute("Name"));
                    if ((bool?)e.Attribute("Suppressed") == true) o.Suppress();
                    o.Visible = (bool?)e.Attribute("Visible") ?? true;
                    o.Grounded = (bool?)e.Attribute("Grounded") ?? false;
                    ReadOccurrenceAttributes(o, e);
                }

            foreach (var reader in Readers) reader(doc, root);
            doc.Dirty = false;
            return doc;
        }

        /// <summary>The attribute sets of an occurrence in its assembly: its own, its faces' and its sub-occurrences'.</summary>
        private static IEnumerable<XElement> OccurrenceAttributes(ComponentOccurrence o)
        {
            yield return WriteAttributeSets(o);
            foreach (object proxy in o.proxies.Values.ToList())
                if (o.DefinitionDocument is PartDocument pd && proxy is FaceProxy fp && fp.HasAttributeSets && fp.NativeObject.body != null)
                    yield return new XElement("FaceAttributes",
                        new XAttribute("Body", pd.ComponentDefinition.bodies.IndexOf(fp.NativeObject.body)),
                        new XAttribute("Face", fp.NativeObject.body.faces.IndexOf(fp.NativeObject)),
                        WriteAttributeSets(fp));
                else if (proxy is ComponentOccurrenceProxy sub)
                    yield return new XElement("SubOccurrence", new XAttribute("Name", sub.Name), OccurrenceAttributes(sub));
        }

        private static void ReadOccurrenceAttributes(ComponentOccurrence o, XElement e)
        {
            ReadAttributeSets(o, e.Element("AttributeSets"));
            if (o.DefinitionDocument is PartDocument pd)
                foreach (XElement fa in e.Elements("FaceAttributes"))
                {
                    int bi = (int)fa.Attribute("Body"), fi = (int)fa.Attribute("Face");
                    var bodies = pd.ComponentDefinition.bodies;
                    if (bi >= 0 && bi < bodies.Count && fi >= 0 && fi < bodies[bi].faces.Count)
                        ReadAttributeSets(o.ProxyOf(bodies[bi].faces[fi]), fa.Element("AttributeSets"));
                }
            foreach (XElement se in e.Elements("SubOccurrence"))
            {
                ComponentOccurrence sub = o.SubOccurrences.Occurrences.FirstOrDefault(x => x.Name == (string)se.Attribute("Name"));
                if (sub != null) ReadOccurrenceAttributes(sub, se);
            }
        }
    }
}
