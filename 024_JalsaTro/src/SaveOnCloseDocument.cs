/*
 * Holds a document name and a processed flag. The name-taking constructor starts the flag as
 * false, and the parameterless one leaves the name empty. SaveOnCloseList matches entries by exact
 * name.
 */
namespace JalsaTro
{
    public class SaveOnCloseDocument
    {
        private string _documentName = "";
        public string DocumentName
        {
            get { return _documentName; }
            set { _documentName = value; }
        }

        private bool _processed = false;
        public bool Processed
        {
            get { return _processed; }
            set { _processed = value; }
        }



        #region constructors

        public SaveOnCloseDocument()
        { 
        }
        public SaveOnCloseDocument(string argDocName)
        {
            _documentName = argDocName;
            _processed = false;
        }
        #endregion
    }
}
