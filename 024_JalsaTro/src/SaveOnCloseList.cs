/*
 * Keeps SaveOnCloseDocument entries in insertion order and looks them up or removes them by exact,
 * case-sensitive DocumentName, acting on the first match.
 */
using System;
using System.Collections.Generic;

namespace JalsaTro
{
    public class SaveOnCloseList
    {
        private List<SaveOnCloseDocument> _documents = new List<SaveOnCloseDocument>();

        public SaveOnCloseList()
        { }
        public void addDocument(SaveOnCloseDocument argDoc)
        {
            _documents.Add(argDoc);
        }

        public SaveOnCloseDocument getDocumentByName(string docname)
        {
            foreach (SaveOnCloseDocument t in _documents)
            {
                // Null entries are skipped during lookup.
                if (t != null)
                {
                    if(t.DocumentName.Equals(docname))
                        return t;
                }
            }
            return null;
        }
        public bool removeDocumentByName(string docname)
        {
            foreach (SaveOnCloseDocument t in _documents)
            {
                if (t.DocumentName.Equals(docname))
                {
                    // Returning right after Remove stops the enumeration before the changed list
                    // is iterated again, and only the first matching entry is removed.
                    _documents.Remove(t);
                    return true;
                }
            }
            return false;
        }   
    }
}
