// Stands in for the CAD system's Apprentice server (namespace Inventor), as the plot suite
// (RalmeNo, SolviRo) calls it: opens the stand-in's document files without the application,
// reads their properties and references, points references at other files and saves the files.
using System;
using System.Collections.Generic;
using System.IO;

namespace Inventor
{
    public partial interface ApprenticeServer
    {
        ApprenticeServerDocument Open(string FullFileName);
        DesignProjectManager DesignProjectManager { get; }
        FileSaveAs FileSaveAs { get; }
        void Close();
    }

    public partial class ApprenticeServerComponent : ApprenticeServer
    {
        private readonly List<ApprenticeServerDocument> openDocuments = new List<ApprenticeServerDocument>();
        private FileSaveAs fileSaveAs;

        /// <summary>Opens a file of the stand-in; a file already open here is returned as it is.</summary>
        public ApprenticeServerDocument Open(string FullFileName)
        {
            string path = Documents.Normalize(FullFileName);
            foreach (ApprenticeServerDocument open in openDocuments)
                if (Documents.SamePath(open.FullFileName, path)) return open;
            if (!File.Exists(path)) throw new FileNotFoundException("File not found: " + FullFileName, FullFileName);
            Document doc = DocumentFile.Read(path);
            ApprenticeServerDocument result = doc is DrawingDocument ? new ApprenticeServerDrawingDocument(this, doc) : new ApprenticeServerDocument(this, doc);
            openDocuments.Add(result);
            return result;
        }

        /// <summary>
        /// This stub takes the project manager from the shared Application.Current, so any project
        /// set up there also applies to files opened here, whereas the real Apprentice server runs
        /// without the CAD application and has its own project manager.
        /// </summary>
        public DesignProjectManager DesignProjectManager { get { return Application.Current.DesignProjectManager; } }

        public FileSaveAs FileSaveAs
        {
            get
            {
                if (fileSaveAs == null) fileSaveAs = new FileSaveAs();
                return fileSaveAs;
            }
        }

        internal void Closed(ApprenticeServerDocument doc)
        {
            openDocuments.Remove(doc);
        }

        public void Close()
        {
            openDocuments.Clear();
        }
    }

    public partial class ApprenticeServerComponentClass : ApprenticeServerComponent
    {
    }

    /// <summary>A document opened by the Apprentice server.</summary>
    public partial class ApprenticeServerDocument
    {
        private readonly ApprenticeServerComponent server;
        internal readonly Document Document;

        internal ApprenticeServerDocument(ApprenticeServerComponent server, Document document)
        {
            this.server = server;
            Document = document;
        }

        public string FullFileName { get { return Document.FullFileName; } }

        public string DisplayName { get { return Document.DisplayName; } }

        public DocumentTypeEnum DocumentType { get { return Document.DocumentType; } }

        public PropertySets PropertySets { get { return Document.PropertySets; } }

        /// <summary>The documents this one references; each descriptor can point its reference elsewhere.</summary>
        public DocumentDescriptorsEnumerator ReferencedDocumentDescriptors
        {
            get
            {
                var list = new List<DocumentDescriptor>();
                foreach (Document d in Document.ReferencedDocuments)
                    list.Add(new DocumentDescriptor(d) { referencingDocument = Document });
                return new DocumentDescriptorsEnumerator(list);
            }
        }

        public void Close()
        {
            server.Closed(this);
        }
    }

    public partial class ApprenticeServerDrawingDocument : ApprenticeServerDocument
    {
        internal ApprenticeServerDrawingDocument(ApprenticeServerComponent server, Document document) : base(server, document)
        {
        }

        public Sheets Sheets { get { return ((DrawingDocument)Document).Sheets; } }
    }

    public partial class DocumentDescriptor
    {
        internal Document referencingDocument;

        public string FullFileName { get { return FullDocumentName; } }

        /// <summary>Points the references of the referencing document to this file at another file.</summary>
        public void ReplaceReference(string FullFileName)
        {
            if (referencingDocument is AssemblyDocument asm)
                foreach (ComponentOccurrence o in asm.ComponentDefinition.Occurrences.items)
                    if (Documents.SamePath(o.DefinitionDocument.FullFileName, FullDocumentName))
                        o.Replace(FullFileName, true);
            if (referencingDocument is DrawingDocument drawing)
                foreach (Sheet sheet in drawing.Sheets)
                    foreach (DrawingView view in sheet.DrawingViews)
                        if (view.ReferencedDocument != null && Documents.SamePath(view.ReferencedDocument.FullFileName, FullDocumentName))
                            view.ReferencedDocument = Application.Current.Documents.Open(FullFileName, false);
            referencingDocument.Dirty = true;
        }
    }

    /// <summary>Saves documents of the Apprentice server.</summary>
    public partial class FileSaveAs
    {
        private readonly List<KeyValuePair<ApprenticeServerDocument, string>> toSave = new List<KeyValuePair<ApprenticeServerDocument, string>>();

        public void AddFileToSave(ApprenticeServerDocument Document, string FileName)
        {
            toSave.Add(new KeyValuePair<ApprenticeServerDocument, string>(Document, FileName));
        }

        public void ExecuteSave()
        {
            foreach (var entry in toSave)
                DocumentFile.Write(entry.Key.Document, entry.Value);
            toSave.Clear();
        }
    }
}
