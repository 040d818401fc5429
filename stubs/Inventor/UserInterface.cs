// Stands in for the CAD system's command and ribbon objects (namespace Inventor): CommandManager,
// ControlDefinitions, ButtonDefinition (OnExecute), UserInterfaceManager, Ribbons, RibbonTabs,
// RibbonPanels, CommandControls, UserInterfaceEvents. The host (stubs/InventorHost) shows what the
// add-ins put here and calls ButtonDefinition.Execute on a click.
using System;
using System.Collections.Generic;

namespace Inventor
{
    public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap Context);

    public delegate void ButtonDefinitionSink_OnHelpEventHandler(NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void UserInterfaceEventsSink_OnEnvironmentChangeEventHandler(UserInterfaceEnvironment Environment, EnvironmentStateEnum EnvironmentState, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(NameValueMap Context);

    public delegate void UserInterfaceEventsSink_OnResetCommandBarsEventHandler(ObjectsEnumerator CommandBars, NameValueMap Context);

    public partial class CommandManager
    {
        private readonly Application app;

        internal CommandManager(Application app)
        {
            this.app = app;
            ControlDefinitions = new ControlDefinitions();
        }

        public ControlDefinitions ControlDefinitions { get; private set; }

        /// <summary>Internal name of the command running (the last button executed).</summary>
        public string ActiveCommand { get; internal set; } = "";

        /// <summary>
        /// This only clears the recorded name and tells no handler, unlike Inventor, where
        /// StopActiveCommand ends the command that is running.
        /// </summary>
        public void StopActiveCommand() { ActiveCommand = ""; }

    }

    public partial class ControlDefinitions : InventorCollection<ControlDefinition>
    {
        internal override string NameOf(ControlDefinition item)
        {
            return item.InternalName;
        }

        /// <summary>Creates a button; an internal name that is taken throws, as the add-ins expect.</summary>
        public ButtonDefinition AddButtonDefinition(string DisplayName, string InternalName, CommandTypesEnum Classification, object ClientId = null,
            string DescriptionText = "", string ToolTipText = "", object StandardIcon = null, object LargeIcon = null,
            ButtonDisplayEnum ButtonDisplay = ButtonDisplayEnum.kDisplayTextInLearningMode)
        {
            if (Contains(InternalName)) throw new ArgumentException("A control definition named '" + InternalName + "' exists already.");
            var button = new ButtonDefinition
            {
                DisplayName = DisplayName,
                InternalName = InternalName,
                Classification = Classification,
                ClientId = ClientId as string ?? "",
                DescriptionText = DescriptionText,
                ToolTipText = ToolTipText,
                StandardIcon = StandardIcon as stdole.IPictureDisp,
                LargeIcon = LargeIcon as stdole.IPictureDisp,
                ButtonDisplay = ButtonDisplay,
                Owner = this
            };
            AddItem(button);
            return button;
        }

        internal void Remove(ControlDefinition definition)
        {
            RemoveItem(definition);
        }
    }

    public partial class ControlDefinition
    {
        internal ControlDefinitions Owner;

        public string DisplayName { get; set; }
        public string InternalName { get; internal set; }
        public string ClientId { get; internal set; }
        public string DescriptionText { get; set; }
        public string ToolTipText { get; set; }
        public CommandTypesEnum Classification { get; internal set; }
        public bool Enabled { get; set; } = true;
        public stdole.IPictureDisp StandardIcon { get; set; }
        public stdole.IPictureDisp LargeIcon { get; set; }
        public string OverrideShortcut { get; set; } = "";
        /// <summary>
        /// This is always empty in this stub, whereas Inventor reports the command's built-in
        /// keyboard shortcut here.
        /// </summary>
        public string DefaultShortcut { get { return ""; } }
        public Application Application { get { return Application.Current; } }

        /// <summary>
        /// A definition that does not override this does nothing when executed here, unlike
        /// Inventor, where Execute runs the definition's command.
        /// </summary>
        public virtual void Execute() { }

        /// <summary>
        /// The Synchronous flag is ignored, so the command always runs at once, before this call
        /// returns; in Inventor, passing false queues the command to run later.
        /// </summary>
        public void Execute2(bool Synchronous) { Execute(); }

        public void Delete()
        {
            if (Owner != null) Owner.Remove(this);
            Application.Current.UserInterfaceManager.RemoveControlsOf(this);
        }
    }

    public partial class ButtonDefinition : ControlDefinition
    {
        public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;

        public event ButtonDefinitionSink_OnHelpEventHandler OnHelp;

        public ButtonDisplayEnum ButtonDisplay { get; set; }

        public bool Pressed { get; set; }

        /// <summary>Runs the command: raises OnExecute with an empty context (what a click does).</summary>
        public override void Execute()
        {
            if (!Enabled) return;
            Application.Current.CommandManager.ActiveCommand = InternalName;
            OnExecute?.Invoke(new NameValueMap());
        }
    }

    public partial class UserInterfaceEvents
    {
        public event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;

        public event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;

        public event UserInterfaceEventsSink_OnResetCommandBarsEventHandler OnResetCommandBars;

        /// <summary>Tells the handlers that an environment (Part, Assembly, Drawing, ZeroDoc) became active or inactive.</summary>
        public void RaiseOnEnvironmentChange(UserInterfaceEnvironment environment, EnvironmentStateEnum state)
        {
            if (OnEnvironmentChange == null) return;
            // All handlers get kBefore and then all get kAfter, back to back in one call, so a
            // kBefore handler sees the same state as a kAfter one; Inventor raises kBefore before
            // the environment actually changes. The HandlingCode each handler returns is
            // discarded.
            foreach (EventTimingEnum timing in new[] { EventTimingEnum.kBefore, EventTimingEnum.kAfter })
                foreach (UserInterfaceEventsSink_OnEnvironmentChangeEventHandler h in OnEnvironmentChange.GetInvocationList())
                    h(environment, state, timing, new NameValueMap(), out HandlingCodeEnum code);
        }
    }

    /// <summary>
    /// A user-interface environment (one per ribbon). Not named Environment: files of the suite use
    /// System.Environment unqualified next to "using Inventor;".
    /// </summary>
    public partial class UserInterfaceEnvironment
    {
        internal UserInterfaceEnvironment() { }

        /// <summary>The environment of a ribbon (ZeroDoc, Part, Assembly, Drawing, Presentation).</summary>
        public UserInterfaceEnvironment(string ribbonName)
        {
            DisplayName = ribbonName;
            InternalName = UserInterfaceManager.EnvironmentNameOf(ribbonName);
        }

        public string InternalName { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public partial class UserInterfaceManager
    {
        private readonly Application app;

        internal UserInterfaceManager(Application app)
        {
            this.app = app;
            UserInterfaceEvents = new UserInterfaceEvents();
            Ribbons = new Ribbons(this);
            // The ribbons and built-in tabs the add-ins look up by name.
            foreach (string name in new[] { "ZeroDoc", "Part", "Assembly", "Drawing", "Presentation" })
                Ribbons.AddItem(new Ribbon(this, name));
            Ribbons.get_Item("Assembly").RibbonTabs.AddBuiltIn("Assemble", "id_TabAssemble");
            Ribbons.get_Item("Drawing").RibbonTabs.AddBuiltIn("Place Views", "id_TabPlaceViews");
            DockableWindows = new DockableWindows();
        }

        public Ribbons Ribbons { get; private set; }
        public UserInterfaceEvents UserInterfaceEvents { get; private set; }
        public DockableWindows DockableWindows { get; private set; }
        public bool UserInteractionDisabled { get; set; }
        public Application Application { get { return app; } }

        public UserInterfaceEnvironment ActiveEnvironment
        {
            get
            {
                string name = RibbonNameOf(app.ActiveDocument);
                return new UserInterfaceEnvironment { InternalName = EnvironmentNameOf(name), DisplayName = name };
            }
        }

        /// <summary>Internal name of the environment of a ribbon (the drawing one is what 024 tests for).</summary>
        public static string EnvironmentNameOf(string ribbonName)
        {
            switch (ribbonName)
            {
                case "Part": return "PartEnvironment";
                case "Assembly": return "AssemblyEnvironment";
                case "Drawing": return "DLxDrawingEnvironment";
                case "Presentation": return "PresentationEnvironment";
                default: return "ZeroDocEnvironment";
            }
        }

        /// <summary>The ribbon shown for a document (ZeroDoc without one).</summary>
        public static string RibbonNameOf(Document doc)
        {
            if (doc == null) return "ZeroDoc";
            switch (doc.DocumentType)
            {
                case DocumentTypeEnum.kPartDocumentObject: return "Part";
                case DocumentTypeEnum.kAssemblyDocumentObject: return "Assembly";
                case DocumentTypeEnum.kDrawingDocumentObject: return "Drawing";
                case DocumentTypeEnum.kPresentationDocumentObject: return "Presentation";
                default: return "ZeroDoc";
            }
        }

        /// <summary>Lets the window process its messages (the host's message loop does that).</summary>
        public void DoEvents()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>Raised when tabs, panels or controls change; the host redraws its ribbon.</summary>
        public event EventHandler RibbonChanged;

        internal void NotifyChanged()
        {
            RibbonChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void RemoveControlsOf(ControlDefinition definition)
        {
            foreach (Ribbon r in Ribbons.items)
                foreach (RibbonTab t in r.RibbonTabs.items)
                    foreach (RibbonPanel p in t.RibbonPanels.items)
                        p.CommandControls.items.RemoveAll(c => c.ControlDefinition == definition);
            NotifyChanged();
        }
    }

    public partial class Ribbons : InventorCollection<Ribbon>
    {
        private readonly UserInterfaceManager ui;

        internal Ribbons(UserInterfaceManager ui)
        {
            this.ui = ui;
        }

        internal override string NameOf(Ribbon item)
        {
            return item.InternalName;
        }
    }

    public partial class Ribbon
    {
        internal readonly UserInterfaceManager ui;

        internal Ribbon(UserInterfaceManager ui, string internalName)
        {
            this.ui = ui;
            InternalName = internalName;
            RibbonTabs = new RibbonTabs(this);
        }

        public string InternalName { get; private set; }
        public RibbonTabs RibbonTabs { get; private set; }
        public Application Application { get { return Application.Current; } }
    }

    public partial class RibbonTabs : InventorCollection<RibbonTab>
    {
        internal readonly Ribbon ribbon;

        internal RibbonTabs(Ribbon ribbon)
        {
            this.ribbon = ribbon;
            Parent = ribbon;
        }

        internal override string NameOf(RibbonTab item)
        {
            return item.InternalName;
        }

        internal RibbonTab AddBuiltIn(string displayName, string internalName)
        {
            var tab = new RibbonTab(this, displayName, internalName, "");
            AddItem(tab);
            return tab;
        }

        /// <summary>Adds a tab; an internal name that is taken throws.</summary>
        public RibbonTab Add(string DisplayName, string InternalName, string ClientId, string TargetTabInternalName = "", bool InsertBeforeTargetTab = false, bool Contextual = false)
        {
            if (Contains(InternalName)) throw new ArgumentException("A tab named '" + InternalName + "' exists already.");
            var tab = new RibbonTab(this, DisplayName, InternalName, ClientId) { Contextual = Contextual };
            int target = items.FindIndex(t => t.InternalName == TargetTabInternalName);
            if (target < 0) items.Add(tab);
            else items.Insert(InsertBeforeTargetTab ? target : target + 1, tab);
            ribbon.ui.NotifyChanged();
            return tab;
        }
    }

    public partial class RibbonTab
    {
        internal readonly RibbonTabs owner;

        internal RibbonTab(RibbonTabs owner, string displayName, string internalName, string clientId)
        {
            this.owner = owner;
            DisplayName = displayName;
            InternalName = internalName;
            ClientId = clientId;
            RibbonPanels = new RibbonPanels(this);
        }

        public string DisplayName { get; set; }
        public string InternalName { get; private set; }
        public string ClientId { get; private set; }
        public bool Contextual { get; internal set; }
        public bool Visible { get; set; } = true;
        public bool Active { get; set; }
        public RibbonPanels RibbonPanels { get; private set; }
        public object Parent { get { return owner.ribbon; } }
        public Application Application { get { return Application.Current; } }

        public void Delete()
        {
            owner.RemoveItem(this);
            owner.ribbon.ui.NotifyChanged();
        }
    }

    public partial class RibbonPanels : InventorCollection<RibbonPanel>
    {
        internal readonly RibbonTab tab;

        internal RibbonPanels(RibbonTab tab)
        {
            this.tab = tab;
            Parent = tab;
        }

        internal override string NameOf(RibbonPanel item)
        {
            return item.InternalName;
        }

        /// <summary>Adds a panel; an internal name that is taken throws.</summary>
        public RibbonPanel Add(string DisplayName, string InternalName, string ClientId, string TargetPanelInternalName = "", bool InsertBeforeTargetPanel = false)
        {
            if (Contains(InternalName)) throw new ArgumentException("A panel named '" + InternalName + "' exists already.");
            var panel = new RibbonPanel(this, DisplayName, InternalName, ClientId);
            int target = items.FindIndex(p => p.InternalName == TargetPanelInternalName);
            if (target < 0) items.Add(panel);
            else items.Insert(InsertBeforeTargetPanel ? target : target + 1, panel);
            tab.owner.ribbon.ui.NotifyChanged();
            return panel;
        }
    }

    public partial class RibbonPanel
    {
        internal readonly RibbonPanels owner;

        internal RibbonPanel(RibbonPanels owner, string displayName, string internalName, string clientId)
        {
            this.owner = owner;
            DisplayName = displayName;
            InternalName = internalName;
            ClientId = clientId;
            CommandControls = new CommandControls(this);
            SlideoutControls = new CommandControls(this);
        }

        public string DisplayName { get; set; }
        public string InternalName { get; private set; }
        public string ClientId { get; private set; }
        public bool Visible { get; set; } = true;
        public CommandControls CommandControls { get; private set; }
        public CommandControls SlideoutControls { get; private set; }
        public object Parent { get { return owner.tab; } }
        public Application Application { get { return Application.Current; } }

        internal UserInterfaceManager Ui { get { return owner.tab.owner.ribbon.ui; } }

        public void Delete()
        {
            owner.RemoveItem(this);
            Ui.NotifyChanged();
        }
    }

    public partial class CommandControls : InventorCollection<CommandControl>
    {
        internal readonly RibbonPanel panel;

        internal CommandControls(RibbonPanel panel)
        {
            this.panel = panel;
            Parent = panel;
        }

        internal override string NameOf(CommandControl item)
        {
            return item.InternalName;
        }

        private CommandControl Insert(CommandControl control, string target, bool before)
        {
            int i = items.FindIndex(c => c.InternalName == target);
            if (string.IsNullOrEmpty(target) || i < 0) items.Add(control);
            else items.Insert(before ? i : i + 1, control);
            panel.Ui.NotifyChanged();
            return control;
        }

        /// <summary>Puts a button on the panel.</summary>
        public CommandControl AddButton(ButtonDefinition ButtonDefinition, bool UseLargeIcon = false, bool ShowText = true, string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            return Insert(new CommandControl(this, ButtonDefinition, UseLargeIcon, ShowText), TargetControlInternalName, InsertBeforeTargetControl);
        }

        /// <summary>A split button: shows the first definition; the others are its drop-down.</summary>
        public CommandControl AddSplitButton(ControlDefinition DisplayedControlDefinition, ObjectCollection ButtonDefinitions, bool UseLargeIcon = false, bool ShowText = true, string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            var control = new CommandControl(this, DisplayedControlDefinition, UseLargeIcon, ShowText);
            if (ButtonDefinitions != null)
                foreach (object o in ButtonDefinitions)
                    if (o is ControlDefinition d) control.ChildDefinitions.Add(d);
            return Insert(control, TargetControlInternalName, InsertBeforeTargetControl);
        }

        public CommandControl AddSplitButtonMRU(ObjectCollection ButtonDefinitions, bool UseLargeIcon = false, bool ShowText = true, string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            ControlDefinition first = null;
            foreach (object o in ButtonDefinitions) { first = o as ControlDefinition; if (first != null) break; }
            // The button shown is simply the first definition in the collection, whereas an
            // Inventor MRU split button switches to show whichever entry was run last.
            return AddSplitButton(first, ButtonDefinitions, UseLargeIcon, ShowText, TargetControlInternalName, InsertBeforeTargetControl);
        }

        public CommandControl AddButtonPopup(ObjectCollection ButtonDefinitions, bool UseLargeIcon = false, bool ShowText = true, string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            return AddSplitButtonMRU(ButtonDefinitions, UseLargeIcon, ShowText, TargetControlInternalName, InsertBeforeTargetControl);
        }

        public CommandControl AddSeparator(string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            return Insert(new CommandControl(this, null, false, false) { IsSeparator = true }, TargetControlInternalName, InsertBeforeTargetControl);
        }
    }

    public partial class CommandControl
    {
        private readonly CommandControls owner;

        internal CommandControl(CommandControls owner, ControlDefinition definition, bool useLargeIcon, bool showText)
        {
            this.owner = owner;
            ControlDefinition = definition;
            UseLargeIcon = useLargeIcon;
            ShowText = showText;
        }

        public ControlDefinition ControlDefinition { get; private set; }
        public bool UseLargeIcon { get; set; }
        public bool ShowText { get; set; }
        public bool Visible { get; set; } = true;
        public bool IsSeparator { get; internal set; }
        public string InternalName { get { return ControlDefinition == null ? "" : ControlDefinition.InternalName; } }
        public string DisplayName { get { return ControlDefinition == null ? "" : ControlDefinition.DisplayName; } }
        /// <summary>The drop-down definitions of a split button.</summary>
        public List<ControlDefinition> ChildDefinitions { get; } = new List<ControlDefinition>();

        public void Delete()
        {
            owner.RemoveItem(this);
            owner.panel.Ui.NotifyChanged();
        }
    }

    public partial class DockableWindows : InventorCollection<DockableWindow>
    {
        internal override string NameOf(DockableWindow item)
        {
            return item.InternalName;
        }

        public DockableWindow Add(string ClientId, string InternalName, string Title)
        {
            var w = new DockableWindow { InternalName = InternalName, Title = Title };
            AddItem(w);
            return w;
        }
    }

    public partial class DockableWindow
    {
        public string InternalName { get; internal set; }
        public string Title { get; set; }
        public bool Visible { get; set; }
        public DockingStateEnum DockingState { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>Handle of the window placed in it (kept; the host shows no docked windows).</summary>
        public long ChildHandle { get; private set; }

        public void AddChild(long ChildHWND) { ChildHandle = ChildHWND; }
    }
}
