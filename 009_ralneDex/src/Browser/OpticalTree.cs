using System.Collections.Generic;
using System.Linq;

namespace ralneDex.Browser;

// A findings-first model for the optical browser. The tree names each
// component and hangs every reading -- light, detector, material, coating,
// grating, scattering -- on entries below it; a reading on several faces
// gets one entry with a row per face below it. Components carrying a
// reading sort into category folders ("Light sources", "Gratings", ...),
// nested components hang below their parent component, and components
// open expanded while there are only a few of them.

/// <summary>
/// One reading for the optical tree, with the path of its occurrence and, for
/// per-face properties, the face key it came from.
/// </summary>
internal sealed class OpticalFinding
{
    internal string Path;       // occurrence path in the assembly
    internal OpticalKind Kind;
    internal string FaceKey;    // face key of the property; null for whole-part ones
    internal string Value = "";
    internal object Target;     // what this row selects, when the reading owns one
    internal bool Active = true; // false = the reading is present but switched off for this face
}

/// <summary>
/// One node of an assembly, flattened so the tree gets the path, the parent
/// and the occurrence without re-walking the assembly.
/// </summary>
internal sealed class OpticalComponent
{
    internal string Path;          // occurrence path, e.g. "LA1:23"
    internal string ParentPath;    // enclosing assembly's path, or null at the root
    internal string Name;          // occurrence name, e.g. "LS_GratingV11:20"
    internal bool IsAssembly;       // a subassembly, not a part
    internal object Occurrence;     // the ComponentOccurrence object, for Target/Model
    internal string Position;       // "x, y, z", or null when the occurrence has no transform
    internal bool IsVisible = true; // Visible checkbox -- dims the branch rather than hiding it
    internal bool IsOn = true;      // "Switch ON/OFF" of a light source -- dims it when off
}

/// <summary>
/// One axis of the optical axis system as the tree lists it.
/// </summary>
internal sealed class OpticalAxisItem
{
    internal string Id;
    internal string Name;     // no faces, no component -- an axis names itself
    internal object Target;    // what the axis row selects
    internal string Info = "";
    internal bool Visible = true; // "Switch axis ON/OFF"
}

/// <summary>One entry of a header's overflow menu.</summary>
internal sealed class OpticalMenuEntry
{
    internal string Text = "";
    internal bool IsEnabled = true;
    internal System.Action Run;
    internal OpticalKind? Icon;
    internal bool? Eye;
    internal OpticalMenuSymbol? Symbol;
}

internal sealed class OpticalNode
{
    internal string Key;
    internal OpticalNodeType Type;
    internal OpticalKind Kind;
    internal string Path;
    internal bool IsAssembly;
    internal string ComponentType;   // catalogue type of a component's occurrence part
    internal OpticalKind? Role;      // strongest light source or detector kind of the component -- one icon
    internal bool IsDimmed;
    internal bool CanSwitch;          // the node has an on/off switch
    internal bool IsLightSource;      // on/off means power here, and only here
    internal bool DefaultExpanded;    // opens expanded
    internal object Target;          // set on the matching face / part nodes when unambiguous
    internal object Occurrence;      // the part occurrence
    internal List<string> FaceKeys = new();   // every face below this node
    internal string Text = "";
    internal string Info = "";
    internal bool? On = true;          // tri-state: null when only some faces are on
    internal List<OpticalNode> Children = new();
}

/// <summary>Tree model for the optical browser.</summary>
internal static class OpticalTree
{
    // Up to this many components, component rows open expanded.
    private const int ExpandedComponents = 20;

    internal static List<OpticalNode> Build(
        IEnumerable<OpticalComponent> components, IEnumerable<OpticalFinding> findings,
        bool german, IReadOnlyList<OpticalAxisItem> axes = null)
    {
        // A path with no findings yields an empty group rather than throwing. Findings whose path
        // matches no component never reach the tree.
        var byPath = findings.ToLookup(f => f.Path);
        var pathFor = new Dictionary<string, string>();
        var components2 = new SortedDictionary<OpticalCategory, List<OpticalNode>>();
        var builtByPath = new Dictionary<string, OpticalNode>();
        int withFindings = 0;
        // Components must arrive parents before children. pathFor and builtByPath only know paths
        // seen earlier, so a child listed before its parent is treated as a root and lands in a
        // category folder.
        foreach (var c in components)
        {
            // Readable path of the component, for the "in ..." info of nested ones.
            string parent = c.ParentPath is not null && pathFor.TryGetValue(c.ParentPath, out var pp) ? pp : null;
            // This is recorded even for components skipped below, so deeper components still get
            // the whole chain of names, e.g. "A:1" above "B:2" gives "A:1 / B:2".
            pathFor[c.Path] = parent is null ? c.Name : parent + " / " + c.Name;
            var own0 = byPath[c.Path].ToList();
            OpticalNode parentNode = null;
            if (c.ParentPath is not null) builtByPath.TryGetValue(c.ParentPath, out parentNode);
            // A component without readings is still kept when its parent was built, so plain parts
            // inside a built subassembly stay visible. One under a skipped parent is dropped, and
            // so are its own children.
            if (own0.Count == 0 && parentNode is null) continue;
            // This relies on the OpticalKind order: every light source kind sorts at or before
            // LightSourceSun, with Detector right after. Role and Classify assume the same order.
            bool source = own0.Any(f => f.Kind <= OpticalKind.LightSourceSun);
            // On means power for a light source and visibility for anything else. Role takes the
            // lowest kind, so a light source beats a detector, and it stays null when the
            // component has neither. The key prefixes keep component, entry, face and position
            // keys apart on the same path.
            var node = new OpticalNode
            {
                Key = "C|" + c.Path, Type = OpticalNodeType.Component,
                Path = c.Path, Text = c.Name, IsAssembly = c.IsAssembly,
                IsDimmed = !c.IsVisible || (source && !c.IsOn),
                CanSwitch = true, On = source ? c.IsOn : c.IsVisible,
                IsLightSource = source,
                ComponentType = own0.FirstOrDefault(f => f.Kind == OpticalKind.ComponentType && !string.IsNullOrEmpty(f.Value))?.Value,
                Role = own0.Where(f => f.Kind <= OpticalKind.Detector).Select(f => (OpticalKind?)f.Kind)
                    .OrderBy(k => k).FirstOrDefault(),
                Target = c.Occurrence, Occurrence = c.Occurrence,
            };
            string cat = string.Join(", ", own0.Where(f => f.Kind == OpticalKind.ComponentType)
                .Select(f => f.Value).Where(v => !string.IsNullOrEmpty(v)).Distinct());
            // The "in ..." part only appears for a nested component whose parent was not built.
            // Under a built parent, the tree itself shows where it sits.
            node.Info = parent is null || parentNode is not null ? cat : Join(cat, "in " + parent);

            // ComponentType readings only feed Info and the folder choice. Every other kind
            // becomes one entry, in OpticalKind order.
            foreach (var group in own0.Where(f => f.Kind != OpticalKind.ComponentType)
                .GroupBy(f => f.Kind).OrderBy(g => g.Key))
                node.Children.Add(Entry(c, group.Key, group.ToList(), german));
            // Position is added after the reading entries, so it is always the last row. It never
            // makes a component appear on its own.
            if (c.Position is not null)
                node.Children.Add(new OpticalNode
                {
                    Key = "P|" + c.Path, Type = OpticalNodeType.Entry,
                    Kind = OpticalKind.Position, Path = c.Path,
                    Text = Title(OpticalKind.Position, german) + ": " + c.Position,
                    IsDimmed = !c.IsVisible,
                    Target = c.Occurrence, Occurrence = c.Occurrence,
                });

            builtByPath[c.Path] = node;
            // This counts every built component, including nested ones without readings.
            withFindings++;
            if (parentNode is not null) parentNode.Children.Add(node);
            else
            {
                // Only roots are classified. A nested component sits under its parent whatever its
                // readings.
                var category = Classify(own0);
                if (!components2.TryGetValue(category, out var list)) components2[category] = list = new();
                list.Add(node);
            }
        }
        // One decision for the whole tree: with 20 built components every component row opens,
        // with 21 none does.
        bool expandAll = withFindings <= ExpandedComponents;
        foreach (var c in builtByPath.Values) c.DefaultExpanded = expandAll;

        var roots = new List<OpticalNode>();
        // SortedDictionary yields the folders in OpticalCategory declaration order. Only
        // categories that received a component get a folder.
        foreach (var folder in components2)
            roots.Add(new OpticalNode
            {
                Key = "D|" + folder.Key, Type = OpticalNodeType.Folder,
                Text = Title(folder.Key, german), Info = folder.Value.Count.ToString(),
                DefaultExpanded = true, Children = folder.Value,
            });
        // With no component built, a single axis gets no folder. The axes folder always goes first
        // and opens only when there is more than one axis.
        if (axes is not null && (withFindings > 0 || axes.Count > 1))
            roots.Insert(0, new OpticalNode
            {
                Key = "D|Axes", Type = OpticalNodeType.Folder,
                Kind = OpticalKind.Axis, Text = german ? "Optische Achsen" : Lang.Tr("Optical axes"),
                Info = axes.Count.ToString(), DefaultExpanded = axes.Count > 1,
                Children = axes.Select(a => new OpticalNode
                {
                    Key = "A|" + a.Id, Type = OpticalNodeType.Entry,
                    Kind = OpticalKind.Axis, Path = "", Text = a.Name, Info = a.Info, Target = a.Target,
                    CanSwitch = true, On = a.Visible, IsDimmed = !a.Visible,
                }).ToList(),
            });
        return roots;
    }

    // A light source or detector reading wins the folder; otherwise the catalogue
    // type that names the component.
    private static OpticalCategory Classify(List<OpticalFinding> findings)
    {
        // The order of checks settles overlaps: a light source reading beats a detector. A Grating
        // reading only counts when the type matched no lens, prism or reflector name. A component
        // without a type ends in Other.
        if (findings.Any(f => f.Kind <= OpticalKind.LightSourceSun)) return OpticalCategory.LightSources;
        if (findings.Any(f => f.Kind == OpticalKind.Detector)) return OpticalCategory.Detectors;
        string type = findings.FirstOrDefault(f => f.Kind == OpticalKind.ComponentType)?.Value ?? "";
        if (type.EndsWith("LightSource") || type == "ImageSource" || type == "CatalogLaser" || type.StartsWith("LS_Template"))
            return OpticalCategory.LightSources;
        if (type.StartsWith("LS_Detector")) return OpticalCategory.Detectors;
        // Contains is case-sensitive, hence both spellings.
        if (type.Contains("convex") || type.Contains("concave") || type.Contains("Convex") || type.Contains("Concave")
            || type.StartsWith("Meniscus") || type.StartsWith("Asphere") || type.StartsWith("LensArray") || type == "CatalogLens")
            return OpticalCategory.Lenses;
        if (type == "Prism" || type == "Pentaprism" || type == "XCube") return OpticalCategory.Prisms;
        if (type == "Parabola" || type == "OffAxisParabola" || type == "Ellipse") return OpticalCategory.Reflectors;
        if (type == "Grating" || findings.Any(f => f.Kind == OpticalKind.Grating)) return OpticalCategory.Gratings;
        if (type == "Plate" || type == "Block") return OpticalCategory.Plates;
        if (type == "Iris") return OpticalCategory.Apertures;
        // Polarization elements have no dedicated category -- they sort with the plates.
        if (type == "PolarizationElement") return OpticalCategory.Plates;
        return OpticalCategory.Other;
    }

    internal static string Title(OpticalCategory category, bool german) => category switch
    {
        OpticalCategory.LightSources => german ? "Lichtquellen" : Lang.Tr("Light sources"),
        OpticalCategory.Detectors    => german ? "Detektoren" : Lang.Tr("Detectors"),
        OpticalCategory.Lenses       => german ? "Linsen" : Lang.Tr("Lenses"),
        OpticalCategory.Prisms       => german ? "Prismen und Würfel" : Lang.Tr("Prisms and cubes"),
        OpticalCategory.Reflectors   => german ? "Reflektoren" : Lang.Tr("Reflectors"),
        OpticalCategory.Gratings     => german ? "Gitter" : Lang.Tr("Gratings"),
        OpticalCategory.Plates       => german ? "Platten und Blöcke" : Lang.Tr("Plates and blocks"),
        OpticalCategory.Apertures    => german ? "Blenden" : Lang.Tr("Apertures"),
        _                            => german ? "Weitere optische Teile" : Lang.Tr("Other optical parts"),
    };

    private static OpticalNode Entry(
        OpticalComponent component, OpticalKind kind, List<OpticalFinding> findings, bool german)
    {
        // This gives one row per face key; when a face appears twice, its first finding wins.
        // Sorting by length first puts "2" and "3" before "10".
        var faces = findings.Where(f => f.FaceKey is not null).GroupBy(f => f.FaceKey)
            .Select(g => g.First()).OrderBy(f => f.FaceKey.Length).ThenBy(f => f.FaceKey).ToList();
        var values = findings.Select(f => f.Value).Where(v => !string.IsNullOrEmpty(v)).Distinct().ToList();
        // A group from GroupBy is never empty, so wholeOff is true only when every finding is off.
        // On is then false; all active gives true, and a mix gives null.
        bool wholeOff = findings.All(f => !f.Active);

        // Text carries the value only when all findings agree on one. With several values, each
        // face row shows its own instead.
        var node = new OpticalNode
        {
            Key = "E|" + component.Path + "|" + kind, Type = OpticalNodeType.Entry, Kind = kind, Path = component.Path,
            Text = Title(kind, german) + (values.Count == 1 ? ": " + values[0] : ""),
            IsDimmed = wholeOff || !component.IsVisible || !component.IsOn,
            CanSwitch = IsSwitchableFace(kind) && faces.Count > 0,
            On = wholeOff ? false : findings.All(f => f.Active) ? true : null,
            FaceKeys = faces.Select(f => f.FaceKey).ToList(),
            // A single face with its own target selects that; otherwise the whole occurrence.
            Target = faces.Count == 1 && faces[0].Target != null ? faces[0].Target : component.Occurrence,
            Occurrence = component.Occurrence,
        };
        if (faces.Count > 1) node.Info = faces.Count + (german ? " Flächen" : Lang.Tr(" faces"));
        if (wholeOff) node.Info = Join(node.Info, german ? "aus" : Lang.Tr("off"));

        // A single face stays folded into the entry, which is why Find also accepts an entry whose
        // only face key matches.
        if (faces.Count > 1)
            foreach (var f in faces)
                node.Children.Add(new OpticalNode
                {
                    Key = "F|" + component.Path + "|" + kind + "|" + f.FaceKey, Type = OpticalNodeType.Face,
                    Kind = kind, Path = component.Path, FaceKeys = new() { f.FaceKey },
                    Text = (german ? "Fläche " : Lang.Tr("Face ")) + f.FaceKey,
                    Info = Join(values.Count > 1 ? f.Value : "", f.Active ? "" : (german ? "aus" : Lang.Tr("off"))),
                    IsDimmed = !f.Active || !component.IsVisible || !component.IsOn,
                    CanSwitch = IsSwitchableFace(kind), On = f.Active,
                    Target = f.Target ?? component.Occurrence,
                    Occurrence = component.Occurrence,
                });
        return node;
    }

    private static bool IsSwitchableFace(OpticalKind kind)
        => kind == OpticalKind.LightSourceFace || kind == OpticalKind.LightSourceImage;

    /// <summary>
    /// This returns "" rather than null when both parts are empty. The comma only appears between
    /// two non-empty parts.
    /// </summary>
    private static string Join(string first, string second)
        => string.IsNullOrEmpty(first) ? second ?? "" : string.IsNullOrEmpty(second) ? first : first + ", " + second;

    internal static string Title(OpticalKind kind, bool german) => kind switch
    {
        OpticalKind.LightSourceFace => german ? "Lichtquelle (Fläche)" : Lang.Tr("Light source (face)"),
        OpticalKind.LightSourceImage => german ? "Lichtquelle (Bild)" : Lang.Tr("Light source (image)"),
        OpticalKind.LightSourceIes => german ? "IES-Lichtquelle" : Lang.Tr("IES light source"),
        OpticalKind.LightSourcePoint => german ? "Punktlichtquelle" : Lang.Tr("Point light source"),
        OpticalKind.LightSourceSun => german ? "Sonnenlichtquelle" : Lang.Tr("Sun light source"),
        OpticalKind.Detector => german ? "Detektor" : Lang.Tr("Detector"),
        OpticalKind.Material => Lang.Tr("Material"),
        OpticalKind.Coating => german ? "Beschichtung" : Lang.Tr("Coating"),
        OpticalKind.Grating => german ? "Gitter" : Lang.Tr("Grating"),
        OpticalKind.Scattering => german ? "Streuung" : Lang.Tr("Scattering"),
        OpticalKind.Position => Lang.Tr("Position"),
        OpticalKind.Axis => german ? "Optische Achse" : Lang.Tr("Optical axis"),
        _ => kind.ToString(),
    };

    /// <summary>The entry or face of a component for a face key, else the
    /// component row itself.</summary>
    internal static OpticalNode Find(IEnumerable<OpticalNode> roots, string path, string faceKey)
    {
        // This walks the whole tree on every call. A face key shared by several readings returns
        // the first in tree order, which is the lowest OpticalKind. It returns null when the path
        // is not in the tree.
        var onPath = All(roots).Where(n => n.Path == path).ToList();
        if (faceKey is not null)
        {
            var node = onPath.FirstOrDefault(n => n.Type == OpticalNodeType.Face && n.FaceKeys.Contains(faceKey))
                ?? onPath.FirstOrDefault(n => n.Type == OpticalNodeType.Entry && n.FaceKeys.Count == 1 && n.FaceKeys[0] == faceKey);
            if (node is not null) return node;
        }
        return onPath.FirstOrDefault(n => n.Type == OpticalNodeType.Component);
    }

    /// <summary>A kind's reading entry on one component, face-exact when a face
    /// node for the key exists: on a whole-part property the per-face node never
    /// exists, so the entry itself is returned.</summary>
    internal static OpticalNode FindProperty(IEnumerable<OpticalNode> roots, string path, OpticalKind kind, string faceKey)
    {
        // With a null faceKey no face node matches, so the kind's entry is returned.
        var onPath = All(roots).Where(n => n.Path == path && n.Kind == kind
            && (n.Type == OpticalNodeType.Entry || n.Type == OpticalNodeType.Face)).ToList();
        return onPath.FirstOrDefault(n => n.Type == OpticalNodeType.Face && n.FaceKeys.Contains(faceKey))
            ?? onPath.FirstOrDefault(n => n.Type == OpticalNodeType.Entry);
    }

    /// <summary>
    /// This walks depth-first, parent before children, evaluated lazily, and recurses as deep as
    /// the tree.
    /// </summary>
    internal static IEnumerable<OpticalNode> All(IEnumerable<OpticalNode> roots)
    {
        foreach (var node in roots)
        {
            yield return node;
            foreach (var child in All(node.Children)) yield return child;
        }
    }
}
