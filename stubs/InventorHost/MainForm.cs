// Stands in for the CAD system's main window: the ribbon the add-ins fill (tabs, panels, buttons
// with text and icons; a click runs the button's OnExecute), new part/assembly/drawing, open,
// save and close of documents, the list of open documents and a summary of the active one.
// Closing the window deactivates the add-ins.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Inv = Inventor;

namespace InventorHost
{
    internal sealed class MainForm : Form
    {
        private readonly Inv.Application app;
        private readonly TabControl ribbon = new TabControl();
        private readonly ListBox documentList = new ListBox();
        private readonly TextBox documentView = new TextBox();
        private readonly TextBox log = new TextBox();
        private string currentEnvironment = "";
        private bool refreshing;

        public List<Inv.ApplicationAddIn> AddIns { get; } = new List<Inv.ApplicationAddIn>();

        public MainForm(Inv.Application app)
        {
            this.app = app;
            Text = "CAD stand-in";
            Width = 1100;
            Height = 760;

            var menu = new MenuStrip();
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("New &Part", null, (s, e) => NewDocument(Inv.DocumentTypeEnum.kPartDocumentObject));
            file.DropDownItems.Add("New &Assembly", null, (s, e) => NewDocument(Inv.DocumentTypeEnum.kAssemblyDocumentObject));
            file.DropDownItems.Add("New &Drawing", null, (s, e) => NewDocument(Inv.DocumentTypeEnum.kDrawingDocumentObject));
            file.DropDownItems.Add("&Open...", null, (s, e) => OpenDialog());
            file.DropDownItems.Add("&Save", null, (s, e) => Save(false));
            file.DropDownItems.Add("Save &As...", null, (s, e) => Save(true));
            file.DropDownItems.Add("&Close", null, (s, e) => CloseActive());
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            menu.Items.Add(file);

            ribbon.Dock = DockStyle.Top;
            ribbon.Height = 150;

            documentList.Dock = DockStyle.Left;
            documentList.Width = 240;
            documentList.SelectedIndexChanged += (s, e) =>
            {
                if (refreshing) return;
                if (documentList.SelectedItem is DocumentItem item && item.Document != app.ActiveDocument) Run(() => item.Document.Activate());
            };

            documentView.Dock = DockStyle.Fill;
            documentView.Multiline = true;
            documentView.ReadOnly = true;
            documentView.ScrollBars = ScrollBars.Both;
            documentView.Font = new Font(FontFamily.GenericMonospace, 9);

            log.Dock = DockStyle.Bottom;
            log.Height = 140;
            log.Multiline = true;
            log.ReadOnly = true;
            log.ScrollBars = ScrollBars.Vertical;

            Controls.Add(documentView);
            Controls.Add(documentList);
            Controls.Add(log);
            Controls.Add(ribbon);
            Controls.Add(menu);
            MainMenuStrip = menu;

            app.UserInterfaceManager.RibbonChanged += (s, e) => RequestRefresh();
            app.ApplicationEvents.OnActivateDocument += OnDocumentEvent;
            app.ApplicationEvents.OnCloseDocument += OnCloseDocument;
            app.QuitRequested += (s, e) => BeginInvoke((Action)Close);
            app.CommandManager.InteractionStarted += (s, e) => BeginInvoke((Action)(() => ShowPicker((Inv.InteractionEvents)s)));
            // Pick requests are answered from a modal list of candidate objects, not by clicking
            // geometry in a graphics window as in Inventor.
            app.CommandManager.Picker = (filter, prompt) =>
            {
                using (var dlg = new PickDialog(prompt, PickDialog.Candidates(app, new[] { filter })))
                    return dlg.ShowDialog(this) == DialogResult.OK ? dlg.Picked : null;
            };
        }

        /// <summary>While an add-in's interaction runs, a list offers what can be picked.</summary>
        private void ShowPicker(Inv.InteractionEvents interaction)
        {
            if (!interaction.Running) return;
            // A running interaction's selections likewise come from a modeless list, and each
            // choice raises the SelectEvents handlers, instead of the user picking geometry in
            // Inventor's graphics window.
            var dlg = new PickDialog(interaction.StatusBarText, PickDialog.Candidates(app, interaction.SelectEvents.Filters));
            dlg.ObjectPicked += o =>
            {
                Report("Picked " + PickDialog.Describe(o));
                interaction.SelectEvents.RaiseSelect(o);
                if (!interaction.Running) dlg.Close();
            };
            EventHandler stopped = null;
            stopped = (s, e) => { if (s == interaction) { app.CommandManager.InteractionStopped -= stopped; if (!dlg.IsDisposed) dlg.Close(); } };
            app.CommandManager.InteractionStopped += stopped;
            dlg.FormClosed += (s, e) => { if (interaction.Running) interaction.Terminate(); };
            dlg.Show(this);
        }

        private void OnDocumentEvent(Inv._Document doc, Inv.EventTimingEnum timing, Inv.NameValueMap context, out Inv.HandlingCodeEnum code)
        {
            code = Inv.HandlingCodeEnum.kEventNotHandled;
            if (timing == Inv.EventTimingEnum.kAfter) RequestRefresh();
        }

        private void OnCloseDocument(Inv._Document doc, string name, Inv.EventTimingEnum timing, Inv.NameValueMap context, out Inv.HandlingCodeEnum code)
        {
            code = Inv.HandlingCodeEnum.kEventNotHandled;
            if (timing == Inv.EventTimingEnum.kAfter) RequestRefresh();
        }

        private bool refreshPending;

        private void RequestRefresh()
        {
            if (!IsHandleCreated) return;
            if (refreshPending) return;
            refreshPending = true;
            BeginInvoke((Action)(() => { refreshPending = false; RefreshAll(); }));
        }

        public void Report(string message)
        {
            Console.WriteLine(message);
            if (IsHandleCreated && InvokeRequired) { BeginInvoke((Action)(() => Report2(message))); return; }
            Report2(message);
        }

        private void Report2(string message)
        {
            log.AppendText(message.Replace("\n", "\r\n") + "\r\n");
        }

        /// <summary>Runs a user action; an exception is reported, not fatal.</summary>
        private void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Report("Error: " + e.GetType().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace);
            }
            RefreshAll();
        }

        public void NewDocument(Inv.DocumentTypeEnum type)
        {
            Run(() =>
            {
                string template = app.FileManager.GetTemplateFile(type);
                var doc = app.Documents.Add(type, template, true);
                Report("New " + doc.DisplayName);
            });
        }

        public void OpenFile(string path)
        {
            Run(() =>
            {
                var doc = app.Documents.Open(path, true);
                Report("Opened " + doc.FullFileName);
            });
        }

        private void OpenDialog()
        {
            using (var dlg = new OpenFileDialog { Filter = "CAD documents (*.ipt;*.iam;*.idw;*.dwg;*.ipn)|*.ipt;*.iam;*.idw;*.dwg;*.ipn|All files|*.*" })
                if (dlg.ShowDialog(this) == DialogResult.OK) OpenFile(dlg.FileName);
        }

        private static string Extension(Inv.DocumentTypeEnum type)
        {
            switch (type)
            {
                case Inv.DocumentTypeEnum.kAssemblyDocumentObject: return ".iam";
                case Inv.DocumentTypeEnum.kDrawingDocumentObject: return ".idw";
                case Inv.DocumentTypeEnum.kPresentationDocumentObject: return ".ipn";
                default: return ".ipt";
            }
        }

        private void Save(bool askName)
        {
            var doc = app.ActiveDocument;
            if (doc == null) return;
            string path = doc.FullFileName;
            if (askName || string.IsNullOrEmpty(path))
            {
                string ext = Extension(doc.DocumentType);
                using (var dlg = new SaveFileDialog { FileName = doc.DisplayName + ext, DefaultExt = ext, Filter = "CAD document (*" + ext + ")|*" + ext })
                {
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    path = dlg.FileName;
                }
                Run(() => { doc.SaveAs(path, false); Report("Saved " + doc.FullFileName); });
            }
            else Run(() => { doc.Save(); Report("Saved " + doc.FullFileName); });
        }

        /// <summary>Saves the active document under a name (the --saveas start option).</summary>
        public void SaveAs(string path)
        {
            var doc = app.ActiveDocument;
            if (doc == null) { Report("No active document to save."); return; }
            Run(() => { doc.SaveAs(path, false); Report("Saved " + doc.FullFileName); });
        }

        public void CloseActive()
        {
            var doc = app.ActiveDocument;
            if (doc == null) return;
            Run(() =>
            {
                string name = doc.DisplayName;
                doc.Close(false);
                Report(app.Documents.Cast<Inv.Document>().Contains(doc) ? "Closing " + name + " was cancelled" : "Closed " + name);
            });
        }

        /// <summary>Runs the button with the internal name (the --click start option).</summary>
        public void Click(string internalName)
        {
            Inv.ControlDefinition def = app.CommandManager.ControlDefinitions.Cast<Inv.ControlDefinition>().FirstOrDefault(d => d.InternalName == internalName);
            if (def == null) { Report("No button " + internalName); return; }
            Report("Click " + def.DisplayName + " (" + internalName + ")");
            commandsRunning++;
            try { Run(def.Execute); }
            finally { commandsRunning--; }
        }

        // an add-in's command may close every open form; the CAD system's window is none of its forms
        private int commandsRunning;

        private sealed class DocumentItem
        {
            public Inv.Document Document;
            public override string ToString()
            {
                return Document.DisplayName + (Document.Dirty ? " *" : "");
            }
        }

        private void RefreshAll()
        {
            refreshing = true;
            try
            {
                Inv.Document active = app.ActiveDocument;
                documentList.Items.Clear();
                foreach (Inv.Document d in app.Documents)
                {
                    if (!d.Visible) continue;
                    int i = documentList.Items.Add(new DocumentItem { Document = d });
                    if (d == active) documentList.SelectedIndex = i;
                }
                documentView.Text = Describe(active);
                Text = "CAD stand-in" + (active == null ? "" : " - " + active.DisplayName);

                string environment = Inv.UserInterfaceManager.RibbonNameOf(active);
                if (environment != currentEnvironment)
                {
                    var events = app.UserInterfaceManager.UserInterfaceEvents;
                    if (currentEnvironment != "")
                        events.RaiseOnEnvironmentChange(new Inv.UserInterfaceEnvironment(currentEnvironment), Inv.EnvironmentStateEnum.kTerminateEnvironmentState);
                    currentEnvironment = environment;
                    events.RaiseOnEnvironmentChange(new Inv.UserInterfaceEnvironment(environment), Inv.EnvironmentStateEnum.kActivateEnvironmentState);
                }
                BuildRibbon(environment);
            }
            finally { refreshing = false; }
        }

        private static string Describe(Inv.Document doc)
        {
            if (doc == null) return "No document open. File > New or Open.";
            var sb = new StringBuilder();
            sb.AppendLine(doc.DisplayName + "  (" + doc.DocumentType + ")");
            sb.AppendLine("File: " + (string.IsNullOrEmpty(doc.FullFileName) ? "(not saved)" : doc.FullFileName));
            foreach (Inv.AttributeSet set in doc.AttributeSets)
                sb.AppendLine("Attribute set " + set.Name + ": " + string.Join(", ", set.Cast<Inv.Attribute>().Select(a => a.Name + "=" + a.Value)));
            if (doc is Inv.AssemblyDocument asm)
            {
                sb.AppendLine("Occurrences:");
                foreach (Inv.ComponentOccurrence o in asm.ComponentDefinition.Occurrences)
                {
                    var t = o.Transformation.Translation;
                    sb.AppendLine("  " + o.Name + "  at (" + t.X + ", " + t.Y + ", " + t.Z + ")" + (o.Suppressed ? " suppressed" : "") + (o.Visible ? "" : " hidden"));
                    foreach (Inv.AttributeSet set in o.AttributeSets)
                        sb.AppendLine("    " + set.Name + ": " + string.Join(", ", set.Cast<Inv.Attribute>().Select(a => a.Name + "=" + a.Value)));
                }
            }
            return sb.ToString();
        }

        private readonly Dictionary<object, Image> icons = new Dictionary<object, Image>();

        private Image IconOf(Inv.ControlDefinition def, bool large)
        {
            object picture = large ? (object)def.LargeIcon ?? def.StandardIcon : (object)def.StandardIcon ?? def.LargeIcon;
            if (picture == null) return null;
            Image image;
            if (!icons.TryGetValue(picture, out image))
            {
                try { image = Microsoft.VisualBasic.Compatibility.VB6.Support.IPictureDispToImage(picture); }
                catch { image = null; }
                if (image != null)
                {
                    int size = large ? 32 : 16;
                    if (image.Width != size || image.Height != size) image = new Bitmap(image, size, size);
                }
                icons[picture] = image;
            }
            return image;
        }

        private void BuildRibbon(string environment)
        {
            string selected = ribbon.SelectedTab == null ? null : (string)ribbon.SelectedTab.Tag;
            ribbon.SuspendLayout();
            ribbon.TabPages.Clear();
            Inv.Ribbon r = app.UserInterfaceManager.Ribbons[environment];
            foreach (Inv.RibbonTab tab in r.RibbonTabs)
            {
                if (!tab.Visible || tab.RibbonPanels.Count == 0) continue;
                var page = new TabPage(tab.DisplayName) { Tag = tab.InternalName };
                var panels = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (Inv.RibbonPanel panel in tab.RibbonPanels)
                {
                    if (!panel.Visible) continue;
                    var box = new GroupBox { Text = panel.DisplayName };
                    var buttons = new FlowLayoutPanel { AutoSize = true, WrapContents = false, FlowDirection = FlowDirection.LeftToRight, Location = new Point(6, 16) };
                    // Only the panel's CommandControls are drawn and its SlideoutControls never
                    // appear, unlike Inventor, which shows them in the panel's expanded slide-out
                    // area.
                    foreach (Inv.CommandControl control in panel.CommandControls)
                    {
                        if (!control.Visible) continue;
                        if (control.IsSeparator) { buttons.Controls.Add(new Label { Width = 6 }); continue; }
                        buttons.Controls.Add(MakeButton(control.ControlDefinition, control.UseLargeIcon, control.ShowText, control.ChildDefinitions));
                    }
                    box.Controls.Add(buttons);
                    Size preferred = buttons.GetPreferredSize(Size.Empty);
                    box.Size = new Size(Math.Max(preferred.Width + 12, TextRenderer.MeasureText(panel.DisplayName, box.Font).Width + 20), Math.Max(preferred.Height + 24, 90));
                    panels.Controls.Add(box);
                }
                page.Controls.Add(panels);
                ribbon.TabPages.Add(page);
            }
            foreach (TabPage p in ribbon.TabPages)
                if ((string)p.Tag == selected) ribbon.SelectedTab = p;
            ribbon.ResumeLayout();
        }

        private Control MakeButton(Inv.ControlDefinition def, bool large, bool showText, List<Inv.ControlDefinition> children)
        {
            var button = new Button
            {
                Text = showText || IconOf(def, large) == null ? def.DisplayName : "",
                Image = IconOf(def, large),
                Tag = def.InternalName,
                Enabled = def.Enabled,
                Size = large ? new Size(Math.Max(64, TextRenderer.MeasureText(def.DisplayName ?? "", SystemFonts.DefaultFont).Width + 12), 64) : new Size(Math.Max(24, TextRenderer.MeasureText(def.DisplayName ?? "", SystemFonts.DefaultFont).Width + 30), 24),
                TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText
            };
            new ToolTip().SetToolTip(button, string.IsNullOrEmpty(def.ToolTipText) ? def.DescriptionText : def.ToolTipText);
            button.Click += (s, e) => Click(def.InternalName);
            // A split button's drop-down opens here on a right-click of the button, and only when
            // it has more than one entry, whereas Inventor gives split buttons a drop-down arrow.
            if (children.Count > 1)
            {
                var menu = new ContextMenuStrip();
                foreach (Inv.ControlDefinition child in children)
                {
                    Inv.ControlDefinition c = child;
                    menu.Items.Add(c.DisplayName, IconOf(c, false), (s, e) => Click(c.InternalName)).Enabled = c.Enabled;
                }
                button.ContextMenuStrip = menu;
            }
            return button;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            RefreshAll();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (commandsRunning > 0)
            {
                e.Cancel = true;
                return;
            }
            var events = app.ApplicationEvents;
            if (events.RaiseOnQuit(Inv.EventTimingEnum.kBefore) == Inv.HandlingCodeEnum.kEventCanceled)
            {
                e.Cancel = true;
                return;
            }
            foreach (Inv.ApplicationAddIn addIn in AddIns)
            {
                try { addIn.Deactivate(); Report(addIn.DisplayName + ": deactivated"); }
                catch (Exception ex) { Report(addIn.DisplayName + ": Deactivate failed: " + ex.Message); }
            }
            events.RaiseOnQuit(Inv.EventTimingEnum.kAfter);
            base.OnFormClosing(e);
        }
    }
}
