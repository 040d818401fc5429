// Stands in for the CAD system's keyboard events of an interaction (namespace Inventor), as the
// main add-in's WPF panels (009 ralneDex, Browser/Hosting/InventorInput) use them: while an
// interaction runs, the keys typed in the CAD window arrive here instead of as shortcuts.
namespace Inventor
{
    public delegate void KeyboardEventsSink_OnKeyPressEventHandler(int KeyASCII);

    public partial class KeyboardEvents
    {
        public event KeyboardEventsSink_OnKeyPressEventHandler OnKeyPress;

        /// <summary>Raised by the host for a key typed while the interaction runs.</summary>
        public void RaiseOnKeyPress(int KeyASCII) { OnKeyPress?.Invoke(KeyASCII); }
    }

    public partial class InteractionEvents
    {
        public KeyboardEvents KeyboardEvents { get; } = new KeyboardEvents();
    }
}

// Stands in for the CAD system's file access events as the main add-in's samples window
// (009 ralneDex, Samples/SampleReferences) uses them: while a document loads, each reference it
// names may be redirected to another file by a handler.
namespace Inventor
{
    public delegate void FileAccessEventsSink_OnFileResolutionEventHandler(string RelativeFileName, string LibraryName,
        ref byte[] CustomLogicalName, EventTimingEnum BeforeOrAfter, NameValueMap Context,
        out string FullFileName, out HandlingCodeEnum HandlingCode);

    public partial class FileAccessEvents
    {
        public event FileAccessEventsSink_OnFileResolutionEventHandler OnFileResolution;

        /// <summary>Asks the handlers where a stored reference is to be found; null when none handles it.</summary>
        public string Resolve(string RelativeFileName, string LibraryName = "")
        {
            if (OnFileResolution == null) return null;
            byte[] logical = new byte[0];
            foreach (FileAccessEventsSink_OnFileResolutionEventHandler handler in OnFileResolution.GetInvocationList())
            {
                handler(RelativeFileName, LibraryName, ref logical, EventTimingEnum.kBefore, new NameValueMap(), out string full, out HandlingCodeEnum code);
                if (code == HandlingCodeEnum.kEventHandled) return full;
            }
            return null;
        }
    }

    public partial class Application
    {
        private FileAccessEvents _fileAccessEvents;
        public FileAccessEvents FileAccessEvents => _fileAccessEvents ?? (_fileAccessEvents = new FileAccessEvents());
    }
}

// Stands in for the CAD system's transaction and dockable-window events as the main add-in's
// optical browser (009 ralneDex, Browser/OpticalBrowserController) hooks them.
namespace Inventor
{
    public delegate void TransactionEventsSink_OnCommitEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);
    public delegate void TransactionEventsSink_OnUndoEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);
    public delegate void TransactionEventsSink_OnRedoEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);
    public delegate void DockableWindowsEventsSink_OnShowEventHandler(DockableWindow DockableWindow, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial class TransactionEvents
    {
        public event TransactionEventsSink_OnCommitEventHandler OnCommit;
        public event TransactionEventsSink_OnUndoEventHandler OnUndo;
        public event TransactionEventsSink_OnRedoEventHandler OnRedo;

        /// <summary>Raised by the host after a transaction was committed.</summary>
        public void RaiseOnCommit(Transaction transaction)
        {
            foreach (TransactionEventsSink_OnCommitEventHandler h in OnCommit?.GetInvocationList() ?? new System.Delegate[0])
                h(transaction, new NameValueMap(), EventTimingEnum.kAfter, out _);
        }
    }

    public partial class TransactionManager
    {
        private TransactionEvents _transactionEvents;
        public TransactionEvents TransactionEvents => _transactionEvents ?? (_transactionEvents = new TransactionEvents());
    }

    public partial class DockableWindowsEvents
    {
        public event DockableWindowsEventsSink_OnShowEventHandler OnShow;

        /// <summary>Raised by the host after a dockable window was shown.</summary>
        public void RaiseOnShow(DockableWindow window)
        {
            foreach (DockableWindowsEventsSink_OnShowEventHandler h in OnShow?.GetInvocationList() ?? new System.Delegate[0])
                h(window, EventTimingEnum.kAfter, new NameValueMap(), out _);
        }
    }

    public partial class DockableWindows
    {
        private DockableWindowsEvents _events;
        public DockableWindowsEvents Events => _events ?? (_events = new DockableWindowsEvents());
    }
}
