// Stands in for the CAD system's add-in loading: reads the *.addin manifests (the XML that
// 008_RegistryFreeAddin writes) from a folder, loads each assembly, creates the class whose Guid is
// the ClassId and activates it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace InventorHost
{
    internal sealed class AddInManifest
    {
        public string File;
        public string ClassId;
        public string DisplayName;
        public string Description;
        public string AssemblyPath;
        public bool LoadOnStartUp;

        /// <summary>Reads one manifest; the assembly path may be relative to the manifest's folder.</summary>
        public static AddInManifest Read(string file)
        {
            XElement root = XDocument.Load(file).Root;
            if (root == null || root.Name.LocalName != "Addin") throw new InvalidDataException("Not an add-in manifest: " + file);
            string assembly = ((string)root.Element("Assembly") ?? "").Trim();
            if (assembly.Length > 0 && !Path.IsPathRooted(assembly.Replace('\\', '/')))
                assembly = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), assembly);
            return new AddInManifest
            {
                File = file,
                ClassId = ((string)root.Element("ClassId") ?? "").Trim(),
                DisplayName = ((string)root.Element("DisplayName") ?? "").Trim(),
                Description = ((string)root.Element("Description") ?? "").Trim(),
                AssemblyPath = assembly.Replace('\\', Path.DirectorySeparatorChar),
                LoadOnStartUp = ((string)root.Element("LoadOnStartUp") ?? "1").Trim() != "0"
            };
        }
    }

    internal static class AddInLoader
    {
        /// <summary>The class of the assembly that carries the ClassId as its Guid and is an add-in server.</summary>
        public static Type FindServerType(Assembly assembly, Guid classId)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (Type t in types)
            {
                if (!t.IsClass || t.IsAbstract) continue;
                var guid = t.GetCustomAttributes(typeof(GuidAttribute), false).OfType<GuidAttribute>().FirstOrDefault();
                if (guid != null && new Guid(guid.Value) == classId && typeof(Inventor.ApplicationAddInServer).IsAssignableFrom(t))
                    return t;
            }
            return null;
        }

        /// <summary>Loads every manifest of the folder; each add-in is registered and activated. Failures are reported, not thrown.</summary>
        public static List<Inventor.ApplicationAddIn> LoadAll(Inventor.Application app, string folder, Action<string> report)
        {
            var loaded = new List<Inventor.ApplicationAddIn>();
            if (!Directory.Exists(folder))
            {
                report("Add-in folder not found: " + folder);
                return loaded;
            }
            foreach (string file in Directory.GetFiles(folder, "*.addin").OrderBy(f => f, StringComparer.Ordinal))
            {
                AddInManifest manifest;
                try { manifest = AddInManifest.Read(file); }
                catch (Exception e) { report("Manifest " + Path.GetFileName(file) + ": " + e.Message); continue; }
                // An add-in whose LoadOnStartUp is 0 is skipped here and never registered with the
                // application, whereas Inventor still lists such an add-in in its Add-In Manager
                // so that it can be loaded later.
                if (!manifest.LoadOnStartUp) { report(manifest.DisplayName + ": not loaded on start-up"); continue; }
                try
                {
                    Assembly assembly = Assembly.LoadFrom(manifest.AssemblyPath);
                    Guid classId = new Guid(manifest.ClassId.Trim('{', '}'));
                    Type type = FindServerType(assembly, classId);
                    if (type == null) throw new TypeLoadException("No add-in class with Guid " + manifest.ClassId + " in " + manifest.AssemblyPath);
                    var server = (Inventor.ApplicationAddInServer)Activator.CreateInstance(type);
                    var addIn = app.ApplicationAddIns.Register("{" + classId.ToString().ToUpper() + "}", manifest.DisplayName, manifest.Description, manifest.AssemblyPath, server);
                    addIn.Activate();
                    loaded.Add(addIn);
                    report(manifest.DisplayName + ": activated (" + type.FullName + ")");
                }
                catch (Exception e)
                {
                    Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    report(manifest.DisplayName + ": " + inner);
                }
            }
            return loaded;
        }
    }
}
