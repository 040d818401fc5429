// Stands in for the CAD system's program: starts the application object and its window, loads the
// add-ins of a manifest folder and, for runs without a user, performs the steps given after it.
//   InventorHost [ADDIN_FOLDER] [--new part|assembly|drawing] [--open FILE] [--click INTERNALNAME]
//                [--saveas FILE] [--close] [--wait MS] [--quit]
// ADDIN_FOLDER defaults to the folder "Addins" beside the program. Steps run in order once the
// window is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace InventorHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string folder = null;
            var steps = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a == "--quit" || a == "--close") steps.Add(new KeyValuePair<string, string>(a, null));
                else if (a.StartsWith("--", StringComparison.Ordinal) && i + 1 < args.Length) steps.Add(new KeyValuePair<string, string>(a, args[++i]));
                else if (a.StartsWith("--", StringComparison.Ordinal)) { Console.Error.WriteLine("missing value for " + a); return 2; }
                else folder = a;
            }
            if (folder == null) folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Addins");

            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            var app = new Inventor.Application();
            var form = new MainForm(app);
            form.HandleCreated += (s, e) => app.MainFrameHWND = (int)form.Handle.ToInt64();
            form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
            {
                form.AddIns.AddRange(AddInLoader.LoadAll(app, Path.GetFullPath(folder), form.Report));
                foreach (Inventor.ControlDefinition d in app.CommandManager.ControlDefinitions)
                    form.Report("  button " + d.InternalName + " \"" + d.DisplayName + "\"");
                app.ApplicationEvents.RaiseOnReady(Inventor.EventTimingEnum.kAfter);
                RunSteps(form, steps, 0);
            }));
            System.Windows.Forms.Application.ThreadException += (s, e) => form.Report("Error: " + e.Exception);
            System.Windows.Forms.Application.Run(form);
            return 0;
        }

        private static void RunSteps(MainForm form, List<KeyValuePair<string, string>> steps, int index)
        {
            if (index >= steps.Count) return;
            var step = steps[index];
            Action next = () => RunSteps(form, steps, index + 1);
            switch (step.Key)
            {
                case "--new":
                    string kind = step.Value.ToLowerInvariant();
                    form.NewDocument(kind.StartsWith("a") ? Inventor.DocumentTypeEnum.kAssemblyDocumentObject
                        : kind.StartsWith("d") ? Inventor.DocumentTypeEnum.kDrawingDocumentObject
                        : Inventor.DocumentTypeEnum.kPartDocumentObject);
                    break;
                case "--open": form.OpenFile(step.Value); break;
                case "--click": form.Click(step.Value); break;
                case "--saveas": form.SaveAs(step.Value); break;
                case "--close": form.CloseActive(); break;
                case "--quit": form.Close(); return;
                case "--wait":
                    var timer = new Timer { Interval = Math.Max(1, int.Parse(step.Value)) };
                    timer.Tick += (s, e) => { timer.Stop(); timer.Dispose(); next(); };
                    timer.Start();
                    return;
                default: form.Report("Unknown option " + step.Key); break;
            }
            form.BeginInvoke(next);
        }
    }
}
