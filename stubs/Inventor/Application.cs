// Stands in for the CAD system's application object (namespace Inventor): Application, the add-in
// contract (ApplicationAddInServer, ApplicationAddInSite), the add-ins list, application events and
// the version. One Application per process; the host (stubs/InventorHost) creates it.
using System;
using System.Collections.Generic;

namespace Inventor
{
    /// <summary>What a loaded add-in implements; the host calls Activate and Deactivate.</summary>
    public partial interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
        void Deactivate();
        void ExecuteCommand(int CommandID);
        object Automation { get; }
    }

    /// <summary>Handed to an add-in's Activate: the application it runs in.</summary>
    public partial class ApplicationAddInSite
    {
        public ApplicationAddInSite(Application application)
        {
            Application = application;
        }

        public Application Application { get; private set; }
    }

    public partial class SoftwareVersion
    {
        public int Major { get; internal set; } = 28;
        public int Minor { get; internal set; }
        public int ServicePack { get; internal set; }
        public string DisplayName { get { return "Stand-in " + Major + "." + Minor; } }
        public string ProductEdition { get; internal set; } = "Stand-in";
        public bool Is64BitVersion { get { return IntPtr.Size == 8; } }
        public override string ToString() { return Major + "." + Minor + "." + ServicePack; }
    }

    /// <summary>The light/dark theme read through dynamic by the add-ins.</summary>
    public partial class ThemeManager
    {
        public Theme ActiveTheme { get; set; } = new Theme { Name = "LightTheme" };
    }

    public partial class Theme
    {
        public string Name { get; set; }
    }

    public partial class ApplicationAddIn
    {
        public string ClassIdString { get; internal set; }
        public string ClientId { get { return ClassIdString; } }
        public string DisplayName { get; internal set; }
        public string Description { get; internal set; }
        public string Location { get; internal set; }
        public bool Activated { get; internal set; }
        public bool LoadAutomatically { get; set; } = true;
        public object Automation { get { return Server == null ? null : Server.Automation; } }
        /// <summary>The add-in's server object, set by the host.</summary>
        public ApplicationAddInServer Server { get; set; }

        public void Activate()
        {
            if (Server != null && !Activated) { Server.Activate(new ApplicationAddInSite(Application.Current), true); Activated = true; }
        }

        public void Deactivate()
        {
            if (Server != null && Activated) { Activated = false; Server.Deactivate(); }
        }
    }

    public partial class ApplicationAddIns : InventorCollection<ApplicationAddIn>
    {
        internal override string NameOf(ApplicationAddIn item)
        {
            return item.ClassIdString;
        }

        /// <summary>Registers an add-in (the host does this for each manifest it loads).</summary>
        public ApplicationAddIn Register(string classId, string displayName, string description, string location, ApplicationAddInServer server)
        {
            var addIn = new ApplicationAddIn { ClassIdString = classId, DisplayName = displayName, Description = description, Location = location, Server = server };
            AddItem(addIn);
            return addIn;
        }

        public ApplicationAddIn get_ItemById(string ClientId)
        {
            foreach (ApplicationAddIn a in items)
                if (string.Equals(a.ClassIdString.Trim('{', '}'), ClientId.Trim('{', '}'), StringComparison.OrdinalIgnoreCase)) return a;
            throw new ArgumentException("No add-in " + ClientId);
        }

        public IndexedProperty<string, ApplicationAddIn> ItemById { get { return new IndexedProperty<string, ApplicationAddIn>(get_ItemById); } }
    }

    /// <summary>
    /// The application. Holds the documents, the command and user-interface managers, the transient
    /// factories and the application events, which the host raises.
    /// </summary>
    public partial class Application
    {
        private static Application current;

        /// <summary>The application of this process (created on first use).</summary>
        public static Application Current
        {
            get
            {
                if (current == null) current = new Application();
                return current;
            }
        }

        public Application()
        {
            if (current == null) current = this;
            Documents = new Documents(this);
            TransientGeometry = new TransientGeometry();
            TransientObjects = new TransientObjects();
            TransientBRep = new TransientBRep();
            CommandManager = new CommandManager(this);
            UserInterfaceManager = new UserInterfaceManager(this);
            ApplicationEvents = new ApplicationEvents();
            TransactionManager = new TransactionManager();
            ApplicationAddIns = new ApplicationAddIns();
            ApplicationAddIns.AddTranslators();
            SoftwareVersion = new SoftwareVersion();
            ThemeManager = new ThemeManager();
            FileManager = new FileManager();
            DesignProjectManager = new DesignProjectManager();
            AssemblyOptions = new AssemblyOptions();
            FileLocations = new FileLocations();
            UnitsOfMeasure = new UnitsOfMeasure();
            ActiveColorScheme = new ColorScheme();
        }

        public Documents Documents { get; private set; }
        public TransientGeometry TransientGeometry { get; private set; }
        public TransientObjects TransientObjects { get; private set; }
        public TransientBRep TransientBRep { get; private set; }
        public CommandManager CommandManager { get; private set; }
        public UserInterfaceManager UserInterfaceManager { get; private set; }
        public ApplicationEvents ApplicationEvents { get; private set; }
        public TransactionManager TransactionManager { get; private set; }
        public ApplicationAddIns ApplicationAddIns { get; private set; }
        public SoftwareVersion SoftwareVersion { get; private set; }
        public ThemeManager ThemeManager { get; private set; }
        public FileManager FileManager { get; private set; }
        public DesignProjectManager DesignProjectManager { get; private set; }
        public AssemblyOptions AssemblyOptions { get; private set; }
        public FileLocations FileLocations { get; private set; }
        public UnitsOfMeasure UnitsOfMeasure { get; private set; }
        public ColorScheme ActiveColorScheme { get; private set; }

        public string ProductName { get; internal set; } = "CAD stand-in";
        public bool SilentOperation { get; set; }
        public bool Visible { get; set; } = true;
        public bool Ready { get; internal set; } = true;
        public string StatusBarText { get; set; } = "";
        public string Caption { get; set; } = "CAD stand-in";
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 1024;
        public int Height { get; set; } = 768;
        /// <summary>Window handle of the main window (set by the host).</summary>
        public int MainFrameHWND { get; set; }
        public InventorVBAProjects VBAProjects { get; } = new InventorVBAProjects();

        /// <summary>Whether the window redraws (kept; nothing is drawn).</summary>
        public bool ScreenUpdating { get; set; } = true;

        public MeasureTools MeasureTools { get; } = new MeasureTools();

        /// <summary>The document shown in the active view.</summary>
        public Document ActiveDocument { get { return Documents.Active; } }

        /// <summary>The document being edited (the active one: no in-place edits here).</summary>
        public Document ActiveEditDocument { get { return Documents.Active; } }

        public object ActiveEditObject { get { return Documents.Active; } }

        public DocumentTypeEnum ActiveDocumentType
        {
            get { return Documents.Active == null ? DocumentTypeEnum.kNoDocument : Documents.Active.DocumentType; }
        }

        public View ActiveView { get { return Documents.Active == null ? null : Documents.Active.View; } }

        /// <summary>Raised when the application is asked to quit; the host closes its window.</summary>
        public event EventHandler QuitRequested;

        public void Quit()
        {
            QuitRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
