using System.IO;

namespace ralneDex.Samples
{
    internal sealed partial class SampleReferences
    {
        /// <summary>
        /// Opens the working copy of a sample with its references resolved inside the copy's
        /// folder (Resolve, while the document and its references load). When any reference was
        /// redirected, the copy's files are saved, so they keep pointing at their own copies.
        /// </summary>
        internal static Inventor.Document Open(Inventor.Application app, string document)
        {
            var references = new SampleReferences(Path.GetDirectoryName(document));
            Inventor.FileAccessEvents events = app.FileAccessEvents;
            events.OnFileResolution += references.Resolve;
            Inventor.Document opened;
            try { opened = app.Documents.Open(document, true); }
            finally { events.OnFileResolution -= references.Resolve; }
            if (references._redirected) references.Save(app, opened);
            return opened;
        }
    }
}
