// Stands in for the CAD system's component definitions and occurrences (namespace Inventor):
// the part/assembly definitions of a document, ComponentOccurrences (Add places a file or a
// definition with a transformation), ComponentOccurrence (name, transformation, suppression,
// visibility, sub-occurrences) and the document members reaching them. Saved with the document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Inventor
{
    public abstract partial class ComponentDefinition : InventorObject
    {
        internal ComponentDefinition(Document document)
        {
            Document = document;
            Parent = document;
        }

        /// <summary>The document this definition belongs to.</summary>
        public Document Document { get; private set; }

        internal override Document OwningDocument { get { return Document; } }
    }

    public partial class PartComponentDefinition : ComponentDefinition
    {
        internal PartComponentDefinition(Document document) : base(document) { }
    }

    public partial class AssemblyComponentDefinition : ComponentDefinition
    {
        internal AssemblyComponentDefinition(Document document) : base(document)
        {
            Occurrences = new ComponentOccurrences(this);
        }

        public ComponentOccurrences Occurrences { get; private set; }
    }

    public partial class ComponentOccurrences : InventorCollection<ComponentOccurrence>
    {
        internal readonly AssemblyComponentDefinition definition;

        internal ComponentOccurrences(AssemblyComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
        }

        internal override string NameOf(ComponentOccurrence item)
        {
            return item.Name;
        }

        public ComponentOccurrence get_ItemByName(string Name)
        {
            return Find(Name);
        }

        public IndexedProperty<string, ComponentOccurrence> ItemByName { get { return new IndexedProperty<string, ComponentOccurrence>(get_ItemByName); } }

        private string UniqueName(string baseName)
        {
            for (int i = 1; ; i++)
            {
                string name = baseName + ":" + i;
                if (!Contains(name)) return name;
            }
        }

        /// <summary>Places the document file (opened invisibly) with the transformation.</summary>
        public ComponentOccurrence Add(string FullDocumentName, object Position)
        {
            Document doc = Application.Current.Documents.Open(FullDocumentName, false);
            return Place(doc, Position as Matrix);
        }

        /// <summary>
        /// Options is ignored in this stub, so the call places the file exactly as Add does; in
        /// Inventor the options change how the occurrence is placed.
        /// </summary>
        public ComponentOccurrence AddWithOptions(string FullDocumentName, object Position, object Options = null)
        {
            return Add(FullDocumentName, Position);
        }

        /// <summary>Places a definition of another (possibly unsaved) document.</summary>
        public ComponentOccurrence AddByComponentDefinition(ComponentDefinition ComponentDefinition, object Position)
        {
            return Place(ComponentDefinition.Document, Position as Matrix);
        }

        internal ComponentOccurrence Place(Document doc, Matrix position, string name = null)
        {
            if (doc == definition.Document) throw new ArgumentException("An assembly cannot contain itself.");
            var occ = new ComponentOccurrence(this, doc, name ?? UniqueName(System.IO.Path.GetFileNameWithoutExtension(string.IsNullOrEmpty(doc.FullFileName) ? doc.DisplayName : doc.FullFileName)));
            if (position != null) occ.Transformation = position;
            AddItem(occ);
            definition.Document.Dirty = true;
            return occ;
        }

        internal void Remove(ComponentOccurrence occ)
        {
            RemoveItem(occ);
            definition.Document.Dirty = true;
        }

        private static void CollectLeaves(IEnumerable<ComponentOccurrence> occs, List<object> result)
        {
            foreach (ComponentOccurrence o in occs)
            {
                var subs = o.SubOccurrences;
                if (subs.Count == 0) result.Add(o);
                else CollectLeaves(subs.Occurrences, result);
            }
        }

        /// <summary>Every occurrence without sub-occurrences, at any depth.</summary>
        public ComponentOccurrencesEnumerator AllLeafOccurrences
        {
            get
            {
                var list = new List<object>();
                CollectLeaves(items, list);
                return new ComponentOccurrencesEnumerator(list);
            }
        }

        /// <summary>
        /// Filter is ignored in this stub, so every leaf occurrence is returned; Inventor returns
        /// only the leaves that pass the filter.
        /// </summary>
        public ComponentOccurrencesEnumerator get_AllLeafOccurrences(object Filter = null)
        {
            return AllLeafOccurrences;
        }

        /// <summary>
        /// Only the assembly's own first-level occurrences are searched in this stub; Inventor also
        /// returns matching occurrences found at deeper levels of the assembly.
        /// </summary>
        public ComponentOccurrencesEnumerator AllReferencedOccurrences(object Object)
        {
            var list = new List<object>();
            foreach (ComponentOccurrence o in items)
                if (o.Definition == Object || o.DefinitionDocument == Object) list.Add(o);
            return new ComponentOccurrencesEnumerator(list);
        }
    }

    /// <summary>A read-only list of occurrences (leaf occurrences, sub-occurrences).</summary>
    public partial class ComponentOccurrencesEnumerator : InventorCollection<ComponentOccurrence>
    {
        internal ComponentOccurrencesEnumerator(IEnumerable<object> occurrences)
        {
            foreach (object o in occurrences) items.Add((ComponentOccurrence)o);
        }

        internal override string NameOf(ComponentOccurrence item)
        {
            return item.Name;
        }

        internal IEnumerable<ComponentOccurrence> Occurrences { get { return items; } }
    }

    public partial class ComponentOccurrence : InventorObject
    {
        internal readonly ComponentOccurrences owner;
        private Matrix transformation = new Matrix();
        private string name;

        internal ComponentOccurrence() { }

        internal ComponentOccurrence(ComponentOccurrences owner, Document definitionDocument, string name)
        {
            this.owner = owner;
            DefinitionDocument = definitionDocument;
            this.name = name;
            base.Parent = owner == null ? null : owner.definition;
        }

        /// <summary>The definition of the assembly the occurrence is in.</summary>
        public new AssemblyComponentDefinition Parent { get { return owner == null ? null : owner.definition; } }

        internal Document DefinitionDocument { get; private set; }

        internal override Document OwningDocument { get { return owner == null ? null : owner.definition.Document; } }

        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kComponentOccurrenceObject; } }

        public virtual string Name
        {
            get { return name; }
            set
            {
                if (owner != null && value != name && owner.Contains(value)) throw new ArgumentException("Name '" + value + "' is taken.");
                name = value;
                MarkDirty();
            }
        }

        public ComponentDefinition Definition { get { return DefinitionDocument.ComponentDefinitionBase; } }

        public ComponentDefinition ContextDefinition { get { return owner == null ? null : owner.definition; } }

        public DocumentTypeEnum DefinitionDocumentType { get { return DefinitionDocument.DocumentType; } }

        /// <summary>Position in the assembly (a copy; set it to move the occurrence).</summary>
        public virtual Matrix Transformation
        {
            get { return transformation.Copy(); }
            set { transformation = value.Copy(); MarkDirty(); }
        }

        /// <summary>Position in the top assembly, where the faces, edges and vertices seen through the occurrence lie.</summary>
        internal virtual Matrix InAssembly { get { return Transformation; } }

        public void SetTransformWithoutConstraints(Matrix Matrix)
        {
            Transformation = Matrix;
        }

        public virtual bool Suppressed { get; private set; }

        /// <summary>
        /// SkipDocumentSave is ignored in this stub, which saves nothing on suppression; in
        /// Inventor the argument decides whether suppressing saves the document.
        /// </summary>
        public void Suppress(bool SkipDocumentSave = false) { Suppressed = true; MarkDirty(); }

        public void Unsuppress() { Suppressed = false; MarkDirty(); }

        private bool visible = true;

        public virtual bool Visible
        {
            get { return visible; }
            set { visible = value; MarkDirty(); }
        }

        public bool Enabled { get; set; } = true;

        public bool Grounded { get; set; }

        public bool Adaptive { get; set; }

        public bool Excluded { get; set; }

        /// <summary>The occurrences of the definition, when it is an assembly, seen through this occurrence (one proxy kept per occurrence).</summary>
        public ComponentOccurrencesEnumerator SubOccurrences
        {
            get
            {
                var list = new List<object>();
                if (DefinitionDocument is AssemblyDocument a)
                    foreach (ComponentOccurrence o in a.ComponentDefinition.Occurrences.items) list.Add(Cached(o, () => new ComponentOccurrenceProxy(o, this)));
                return new ComponentOccurrencesEnumerator(list);
            }
        }

        /// <summary>Occurrence one level up (none for an occurrence of the assembly itself).</summary>
        public ComponentOccurrence ParentOccurrence { get { return (this as ComponentOccurrenceProxy)?.ContainingOccurrence; } }

        /// <summary>
        /// In this stub the path holds only this occurrence, even for a proxy; in Inventor a
        /// proxy's path lists each occurrence from the top assembly down to it.
        /// </summary>
        public ComponentOccurrencesEnumerator OccurrencePath { get { return new ComponentOccurrencesEnumerator(new object[] { this }); } }

        public DocumentDescriptor ReferencedDocumentDescriptor { get { return new DocumentDescriptor(DefinitionDocument); } }

        public void Delete()
        {
            if (owner != null) owner.Remove(this);
        }

        /// <summary>In-place edit of the occurrence's document (the document becomes active).</summary>
        public void Edit() { }

        /// <summary>
        /// The body is also empty in this stub; Inventor ends the in-place edit and returns to the
        /// level that ExitTo names.
        /// </summary>
        public void ExitEdit(ExitTypeEnum ExitTo) { }

        /// <summary>
        /// ReplaceAll is ignored in this stub, so only this occurrence gets the new document; in
        /// Inventor, passing true replaces every occurrence of the same document.
        /// </summary>
        public void Replace(string FileName, bool ReplaceAll)
        {
            DefinitionDocument = Application.Current.Documents.Open(FileName, false);
            MarkDirty();
        }

        private void MarkDirty()
        {
            if (owner != null) owner.definition.Document.Dirty = true;
        }
    }

    /// <summary>
    /// An occurrence of a sub-assembly seen through the occurrence that places it: its attribute sets (and those of its
    /// faces) belong to the assembly of that occurrence and are saved with it; its transformation is its placement in
    /// that assembly (setting it moves the native occurrence in its own); the rest is the native occurrence's.
    /// </summary>
    public partial class ComponentOccurrenceProxy : ComponentOccurrence
    {
        internal ComponentOccurrenceProxy(ComponentOccurrence native, ComponentOccurrence containing) : base(native.owner, native.DefinitionDocument, native.Name)
        {
            NativeObject = native;
            ContainingOccurrence = containing;
        }

        public ComponentOccurrence NativeObject { get; internal set; }
        public ComponentOccurrence ContainingOccurrence { get; internal set; }
        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kComponentOccurrenceProxyObject; } }
        internal override Document OwningDocument { get { return ContainingOccurrence.OwningDocument; } }
        public override string Name { get { return NativeObject.Name; } set { NativeObject.Name = value; } }
        public override Matrix Transformation { get { return InAssembly; } set { NativeObject.Transformation = value; } }
        internal override Matrix InAssembly { get { Matrix m = NativeObject.Transformation; m.PreMultiplyBy(ContainingOccurrence.InAssembly); return m; } }
        public override bool Suppressed { get { return NativeObject.Suppressed; } }
        public override bool Visible { get { return NativeObject.Visible; } set { NativeObject.Visible = value; } }
    }

    /// <summary>A reference from one document to another (by file name).</summary>
    public partial class DocumentDescriptor
    {
        private readonly Document document;
        private readonly string fullDocumentName;

        internal DocumentDescriptor(Document document)
        {
            this.document = document;
            fullDocumentName = document.FullFileName;
        }

        internal DocumentDescriptor(string fullDocumentName)
        {
            this.fullDocumentName = fullDocumentName;
        }

        public string FullDocumentName { get { return document != null ? document.FullFileName : fullDocumentName; } }

        public DocumentTypeEnum ReferencedDocumentType
        {
            get { return document != null ? document.DocumentType : DocumentFile.TypeOfExtension(fullDocumentName); }
        }

        public bool ReferenceMissing { get { return document == null && !File.Exists(Documents.Normalize(fullDocumentName ?? "")); } }

        /// <summary>
        /// This is a fixed false in this stub; Inventor reports whether the reference is actually
        /// suppressed.
        /// </summary>
        public bool ReferenceSuppressed { get { return false; } }

        public DocumentDescriptor ReferencedFileDescriptor { get { return this; } }

        public string DisplayName { get { return System.IO.Path.GetFileName(FullDocumentName ?? ""); } }

        /// <summary>The referenced document (opened invisibly when needed).</summary>
        public Document ReferencedDocument
        {
            get { return document ?? Application.Current.Documents.Open(fullDocumentName, false); }
        }
    }

    public partial class DocumentDescriptorsEnumerator : InventorCollection<DocumentDescriptor>
    {
        internal DocumentDescriptorsEnumerator(IEnumerable<DocumentDescriptor> descriptors)
        {
            items.AddRange(descriptors);
        }
    }

    public partial class _Document
    {
        private View view;
        private AttributeManager attributeManager;

        internal override Document OwningDocument { get { return (Document)this; } }

        /// <summary>The view of the document (one per document).</summary>
        public View View
        {
            get
            {
                if (view == null) view = new View((Document)this);
                return view;
            }
        }

        public AttributeManager AttributeManager
        {
            get
            {
                if (attributeManager == null) attributeManager = new AttributeManager((Document)this);
                return attributeManager;
            }
        }

        internal virtual ComponentDefinition ComponentDefinitionBase { get { return null; } }

        /// <summary>Documents this one references: the documents of its occurrences and drawing views.</summary>
        internal virtual IEnumerable<Document> References { get { return new Document[0]; } }

        public DocumentsEnumerator ReferencedDocuments
        {
            get
            {
                var list = new List<Document>();
                foreach (Document d in References) if (!list.Contains(d)) list.Add(d);
                return new DocumentsEnumerator(list);
            }
        }

        public DocumentsEnumerator AllReferencedDocuments
        {
            get
            {
                var list = new List<Document>();
                var todo = new Queue<Document>(References);
                while (todo.Count > 0)
                {
                    Document d = todo.Dequeue();
                    if (list.Contains(d)) continue;
                    list.Add(d);
                    foreach (Document r in d.References) todo.Enqueue(r);
                }
                return new DocumentsEnumerator(list);
            }
        }

        public DocumentDescriptorsEnumerator ReferencedDocumentDescriptors
        {
            get
            {
                var list = new List<DocumentDescriptor>();
                foreach (Document d in ReferencedDocuments) list.Add(new DocumentDescriptor(d));
                return new DocumentDescriptorsEnumerator(list);
            }
        }

        public DocumentDescriptorsEnumerator ReferencedFileDescriptors { get { return ReferencedDocumentDescriptors; } }
    }

    public partial class PartDocument
    {
        private PartComponentDefinition definition;

        public PartComponentDefinition ComponentDefinition
        {
            get
            {
                if (definition == null) definition = new PartComponentDefinition(this);
                return definition;
            }
        }

        internal override ComponentDefinition ComponentDefinitionBase { get { return ComponentDefinition; } }
    }

    public partial class AssemblyDocument
    {
        private AssemblyComponentDefinition definition;

        public AssemblyComponentDefinition ComponentDefinition
        {
            get
            {
                if (definition == null) definition = new AssemblyComponentDefinition(this);
                return definition;
            }
        }

        internal override ComponentDefinition ComponentDefinitionBase { get { return ComponentDefinition; } }

        internal override IEnumerable<Document> References
        {
            get
            {
                foreach (ComponentOccurrence o in ComponentDefinition.Occurrences.items) yield return o.DefinitionDocument;
            }
        }
    }
}

namespace Inventor
{
    /// <summary>A row of the bill of materials: one referenced document with its quantity.</summary>
    public partial class BOMRow
    {
        internal Document document;

        public int ItemQuantity { get; internal set; }

        public ReferencedFileDescriptor ReferencedFileDescriptor { get { return document == null ? null : new ReferencedFileDescriptor(document); } }

        /// <summary>The rows of a sub-assembly (null for a part).</summary>
        public BOMRowsEnumerator ChildRows { get { return document is AssemblyDocument a ? BOM.RowsOf(a.ComponentDefinition) : null; } }
    }

    public partial class BOMRowsEnumerator : InventorCollection<BOMRow>
    {
        internal BOMRowsEnumerator(IEnumerable<BOMRow> rows) { items.AddRange(rows); }
    }

    public partial class BOMView
    {
        internal AssemblyComponentDefinition definition;

        public string Name { get; internal set; } = "Structured";

        public BOMRowsEnumerator BOMRows { get { return BOM.RowsOf(definition); } }
    }

    public partial class BOMViews : InventorCollection<BOMView>
    {
        /// <summary>
        /// This stub holds just one view, named "Structured"; Inventor's assemblies also offer
        /// other bill-of-materials views, such as Model Data.
        /// </summary>
        internal BOMViews(AssemblyComponentDefinition definition) { items.Add(new BOMView { definition = definition }); }
    }

    /// <summary>The structured bill of materials: one row per referenced document, counting its (unsuppressed) occurrences.</summary>
    public partial class BOM
    {
        private readonly AssemblyComponentDefinition definition;

        internal BOM(AssemblyComponentDefinition definition) { this.definition = definition; }

        public BOMViews BOMViews { get { return new BOMViews(definition); } }

        public bool StructuredViewEnabled { get; set; } = true;

        internal static BOMRowsEnumerator RowsOf(AssemblyComponentDefinition definition)
        {
            var rows = definition.Occurrences.items.Where(o => !o.Suppressed)
                .GroupBy(o => o.DefinitionDocument)
                .Select(g => new BOMRow { document = g.Key, ItemQuantity = g.Count() });
            return new BOMRowsEnumerator(rows);
        }
    }

    public partial class AssemblyComponentDefinition
    {
        public BOM BOM { get { return new BOM(this); } }
    }
}
