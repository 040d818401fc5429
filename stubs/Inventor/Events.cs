// Stands in for the CAD system's user-input objects (namespace Inventor): interaction events with
// their select events, CommandManager.Pick, the document's select set, browser panes and command
// bars. The user's picks come from the host: it offers the objects of the active document while an
// interaction runs (CommandManager.InteractionStarted / Picker) and raises OnSelect/OnTerminate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator JustSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);

    public delegate void SelectEventsSink_OnPreSelectEventHandler(ref object PreSelectEntity, out bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);

    public delegate void SelectEventsSink_OnUnSelectEventHandler(ObjectsEnumerator UnSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);

    public delegate void InteractionEventsSink_OnTerminateEventHandler();

    public partial class SelectEvents
    {
        internal readonly List<SelectionFilterEnum> filters = new List<SelectionFilterEnum>();

        public event SelectEventsSink_OnSelectEventHandler OnSelect;
        public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event SelectEventsSink_OnUnSelectEventHandler OnUnSelect;

        public bool SingleSelectEnabled { get; set; }
        public bool WindowSelectEnabled { get; set; }
        public bool Enabled { get; set; } = true;
        public ObjectsEnumerator SelectedEntities { get; private set; } = new ObjectsEnumerator();

        public void AddSelectionFilter(SelectionFilterEnum Filter) { filters.Add(Filter); }

        public void ClearSelectionFilter() { filters.Clear(); }

        public IEnumerable<SelectionFilterEnum> Filters { get { return filters; } }

        /// <summary>What the host does when the user picks an object: pre-select (which may veto), then select.</summary>
        public bool RaiseSelect(object entity)
        {
            // RaiseSelect has no counterpart in Inventor. It ignores the filters, Enabled and
            // SingleSelectEnabled, and passes fresh points as the pick positions. It also replaces
            // SelectedEntities with the one entity, whereas Inventor keeps adding picks while
            // multi-select is on.
            if (OnPreSelect != null)
            {
                object e = entity;
                var more = new ObjectCollection();
                OnPreSelect(ref e, out bool highlight, ref more, SelectionDeviceEnum.kGraphicsWindowSelection, new Point(), new Point2d(), Application.Current.ActiveView);
                if (!highlight) return false;
                entity = e;
            }
            SelectedEntities = new ObjectsEnumerator(new[] { entity });
            OnSelect?.Invoke(SelectedEntities, SelectionDeviceEnum.kGraphicsWindowSelection, new Point(), new Point2d(), Application.Current.ActiveView);
            return true;
        }
    }

    public partial class InteractionEvents
    {
        private readonly CommandManager manager;

        internal InteractionEvents(CommandManager manager)
        {
            this.manager = manager;
        }

        public SelectEvents SelectEvents { get; } = new SelectEvents();
        public string StatusBarText { get; set; } = "";
        public bool InteractionDisabled { get; set; }
        public bool Running { get; private set; }

        public event InteractionEventsSink_OnTerminateEventHandler OnTerminate;

        public void Start()
        {
            Running = true;
            manager.Started(this);
        }

        public void Stop()
        {
            if (!Running) return;
            Running = false;
            manager.Stopped(this);
        }

        /// <summary>What the host does when the user cancels the interaction (Esc).</summary>
        public void Terminate()
        {
            Stop();
            OnTerminate?.Invoke();
        }
    }

    public partial class CommandManager
    {
        private readonly List<InteractionEvents> running = new List<InteractionEvents>();

        public InteractionEvents CreateInteractionEvents() { return new InteractionEvents(this); }

        /// <summary>Raised when an add-in starts an interaction: the host offers objects to pick.</summary>
        public event EventHandler InteractionStarted;

        /// <summary>Raised when an interaction stops.</summary>
        public event EventHandler InteractionStopped;

        internal void Started(InteractionEvents e)
        {
            running.Add(e);
            InteractionStarted?.Invoke(e, EventArgs.Empty);
        }

        internal void Stopped(InteractionEvents e)
        {
            running.Remove(e);
            InteractionStopped?.Invoke(e, EventArgs.Empty);
        }

        /// <summary>The interactions running now.</summary>
        public IEnumerable<InteractionEvents> RunningInteractions { get { return running.ToArray(); } }

        /// <summary>The host's picker: asks the user for an object of the filter (null when cancelled).</summary>
        public Func<SelectionFilterEnum, string, object> Picker { get; set; }

        /// <summary>Lets the user pick one object; null when cancelled or when no host picker is set.</summary>
        public object Pick(SelectionFilterEnum Filter, string Prompt = "")
        {
            // Inventor's Pick waits for the user to pick. Here it returns at once with whatever
            // Picker gives, or null when no Picker is set.
            return Picker == null ? null : Picker(Filter, Prompt);
        }
    }

    /// <summary>The objects selected in a document.</summary>
    public partial class SelectSet : InventorCollection<object>
    {
        private readonly _Document document;

        internal SelectSet(_Document document)
        {
            this.document = document;
            Parent = document;
        }

        private void Changed()
        {
            document.DocumentEvents.RaiseOnChangeSelectSet(EventTimingEnum.kAfter, new NameValueMap());
        }

        public void Select(object Entity)
        {
            if (!items.Contains(Entity)) items.Add(Entity);
            Changed();
        }

        public void SelectMultiple(ObjectCollection Entities)
        {
            foreach (object o in Entities) if (!items.Contains(o)) items.Add(o);
            Changed();
        }

        public void Remove(object Entity)
        {
            items.Remove(Entity);
            Changed();
        }

        public void Clear()
        {
            if (items.Count == 0) return;
            items.Clear();
            Changed();
        }

        /// <summary>
        /// This is always false in this stub, whatever filter is set, while Inventor reports
        /// whether a selection filter is active.
        /// </summary>
        public bool SelectionFilterActive { get { return false; } }
    }

    public partial class BrowserNode
    {
        public object NativeObject { get; internal set; }
        public string Name { get; internal set; }
    }

    public partial class BrowserFolder
    {
        public string Name { get; set; }
        public ObjectCollection Nodes { get; } = new ObjectCollection();
        /// <summary>
        /// The body is empty, so the folder stays in the pane's list, unlike Inventor, where Delete
        /// removes the folder.
        /// </summary>
        public void Delete() { }
    }

    public partial class BrowserPane
    {
        public string Name { get; set; } = "Model";
        internal readonly List<BrowserFolder> folders = new List<BrowserFolder>();

        public BrowserFolder AddBrowserFolder(string Name, ObjectCollection BrowserNodes = null)
        {
            var folder = new BrowserFolder { Name = Name };
            if (BrowserNodes != null) foreach (object o in BrowserNodes) folder.Nodes.Add(o);
            folders.Add(folder);
            return folder;
        }

        public BrowserNode GetBrowserNodeFromObject(object Object)
        {
            // Each call creates a new node named by ToString without looking for the object in the
            // pane, whereas Inventor returns the node that shows the object in the browser.
            return new BrowserNode { NativeObject = Object, Name = Convert.ToString(Object) };
        }

        public void Clear() { folders.Clear(); }

        public void Delete() { }
    }

    public partial class BrowserPaneObject : BrowserPane { }

    public partial class BrowserPanes : InventorCollection<BrowserPane>
    {
        /// <summary>
        /// There is only one pane, named Model, and it is always the active one, unlike an Inventor
        /// document, which has several panes.
        /// </summary>
        internal BrowserPanes() { items.Add(new BrowserPaneObject()); }

        internal override string NameOf(BrowserPane item) { return item.Name; }

        public BrowserPane ActivePane { get { return items[0]; } }
    }

    public partial class CommandBar
    {
        public string DisplayName { get; set; }
        public string InternalName { get; set; }
        public bool Visible { get; set; }
    }



    public partial class TransactionEvents
    {
    }

    public partial class DockableWindowsEvents
    {
    }

    public partial class _Document
    {
        private SelectSet selectSet;
        private BrowserPanes browserPanes;
        private ReferenceKeyManager referenceKeyManager;

        public SelectSet SelectSet { get { return selectSet ?? (selectSet = new SelectSet(this)); } }

        public BrowserPanes BrowserPanes { get { return browserPanes ?? (browserPanes = new BrowserPanes()); } }

        public ReferenceKeyManager ReferenceKeyManager { get { return referenceKeyManager ?? (referenceKeyManager = new ReferenceKeyManager((Document)this)); } }

        /// <summary>
        /// Units come from the application, so every document shares one set, whereas in Inventor
        /// each document has its own UnitsOfMeasure.
        /// </summary>
        public UnitsOfMeasure UnitsOfMeasure { get { return Application.Current.UnitsOfMeasure; } }
    }
}
