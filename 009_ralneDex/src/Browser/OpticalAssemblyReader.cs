/*
 * Collects the optical markings of an Inventor assembly in one pass and hands them to
 * OpticalTree.Build. Read queries the attribute manager for attributes of one attribute set and
 * turns matching occurrences and face proxies into OpticalFinding records keyed by occurrence
 * path. Components then walks the occurrence tree, keeping only paths that carry findings or lie
 * above one, and sets the on-state of light sources. Paths are occurrence names joined with
 * Separator, which is the same form TryLocate returns for a selection. Exceptions are logged per
 * item, so a failing occurrence or face drops only itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralneDex;
using ralneDex.Optics;
using Inventor;

namespace ralneDex.Browser
{
    /// <summary>
    /// One full pass over an assembly's attribute sets; the optical browser groups the result.
    /// </summary>
    static class OpticalAssemblyReader
    {
        /// <summary>
        /// Every query and value read in this class goes through this one set name, so attributes
        /// stored under any other set are never found.
        /// </summary>
        const string Set = "FX64_Optic_Attributes";
        const char Separator = '\x1F';

        /// <summary>
        /// All findings must be gathered before Components runs, because the paths it keeps are
        /// derived from them. The german flag selects the language of the placement and axis texts.
        /// </summary>
        internal static List<OpticalNode> Read(AssemblyDocument asm, bool german)
        {
            var findings = new List<OpticalFinding>();
            // Each text delegate returns the label for its finding. An empty string keeps the
            // finding without a label.
            AddComponents(asm, findings, "FX64_LightSource_Type", "IES", OpticalKind.LightSourceIes, o => "");
            AddComponents(asm, findings, "FX64_LightSource_Type", "Point", OpticalKind.LightSourcePoint, o => "");
            AddComponents(asm, findings, "FX64_LightSource_Type", "Sun", OpticalKind.LightSourceSun, o => "");
            AddFaces(asm, findings, "FX64_LightSource_LightFace", OpticalKind.LightSourceFace, f => "");
            AddFaces(asm, findings, "FX64_LightSource_ImageFace", OpticalKind.LightSourceImage, f => "");
            AddFaces(asm, findings, "FX64_LightDetector_Name", OpticalKind.Detector, f => "");
            AddComponents(asm, findings, "FX64_LightDetector_Name", "*", OpticalKind.Detector, o => "");
            // A material value of "-" or empty, or one on an occurrence classified as a detector,
            // returns null, and AddComponents then drops it instead of listing a material.
            AddComponents(asm, findings, "FX64_Material", "*", OpticalKind.Material, o =>
            {
                string value = Value(o.AttributeSets, "FX64_Material");
                return value == "-" || value == "" || FX64_Utility.CheckOccurenceType(o).Contains("Detector") ? null : value;
            });
            // Coatings are stored by internal name and shown by catalog name where one matches.
            AddFaces(asm, findings, "Coating", OpticalKind.Coating, f => CoatingName(Value(f.AttributeSets, "Coating")));
            AddComponents(asm, findings, "Coating", "*", OpticalKind.Coating, o => CoatingName(Value(o.AttributeSets, "Coating")));
            AddFaces(asm, findings, "GratingType", OpticalKind.Grating, f => Value(f.AttributeSets, "GratingType"));
            // Scattering is the only face query made without a value filter; see AddFaces.
            AddFaces(asm, findings, "ScatteringWeight", OpticalKind.Scattering, f => "");
            AddComponents(asm, findings, "FX64_Type", "*", OpticalKind.ComponentType, o => Value(o.AttributeSets, "FX64_Type"));

            var components = Components(asm, findings);
            // Only top-level components get a placement description. A failure for one root is
            // logged and leaves its Position unset.
            foreach (var root in components.Where(c => c.ParentPath == null))
            {
                try { root.Position = OpticalPlacement.Describe(asm, (ComponentOccurrence)root.Occurrence, german); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
            return OpticalTree.Build(components, findings, german, Axes(asm, german));
        }

        /// <summary>
        /// Items are added as the loop runs, so an exception from OpticalAxis.All or from one axis
        /// is logged and the axes collected up to that point are returned. Only the main axis
        /// carries an info text.
        /// </summary>
        static List<OpticalAxisItem> Axes(AssemblyDocument asm, bool german)
        {
            var result = new List<OpticalAxisItem>();
            try
            {
                foreach (var axis in OpticalAxis.All(asm, german))
                    result.Add(new OpticalAxisItem
                    {
                        Id = axis.Id, Name = axis.Name, Target = axis.Line,
                        Visible = OpticalAxisGraphics.Read(axis).Visible,
                        Info = axis.IsMain ? (german ? "X der Baugruppe" : Lang.Tr("assembly X")) : ""
                    });
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
            return result;
        }

        /// <summary>
        /// Determines the occurrence path of a selected object and, for a face, its transient key.
        /// </summary>
        internal static bool TryLocate(object selected, out string path, out string faceKey)
        {
            path = null;
            faceKey = null;
            try
            {
                if (selected is ComponentOccurrence occ) path = PathOf(occ);
                else if (selected is FaceProxy face)
                {
                    path = PathOf(face.ContainingOccurrence);
                    faceKey = face.TransientKey.ToString();
                }
                else path = PathOf((ComponentOccurrence)((dynamic)selected).ContainingOccurrence);
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// A face or work axis counts as alive if reading its property succeeds. An occurrence
        /// counts only while it is unsuppressed. Anything else, and any exception, counts as not
        /// alive.
        /// </summary>
        internal static bool IsAlive(object target)
        {
            try
            {
                if (target is FaceProxy face) return face.AttributeSets.Parent != null;
                if (target is WorkAxis axis) return axis.Name != null;
                return target is ComponentOccurrence occ && !occ.Suppressed;
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); return false; }
        }

        /// <summary>
        /// Names of the occurrence chain from top level down, joined with Separator. A top-level
        /// "Housing" with the child "Lens:1" gives "Housing", Separator, "Lens:1".
        /// </summary>
        static string PathOf(ComponentOccurrence occ)
            => string.Join(Separator.ToString(), occ.OccurrencePath.OfType<ComponentOccurrence>().Select(o => o.Name));

        /// <summary>
        /// A null value passes Type.Missing, so the value does not restrict the query. ToList runs
        /// inside the try, so enumeration errors are also logged and yield an empty sequence.
        /// </summary>
        static IEnumerable<object> Find(AssemblyDocument asm, string attribute, string value)
        {
            try
            {
                return (value == null
                        ? asm.AttributeManager.FindObjects(Set, attribute, Type.Missing)
                        : asm.AttributeManager.FindObjects(Set, attribute, value))
                    .OfType<object>().ToList();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); return Enumerable.Empty<object>(); }
        }

        /// <summary>
        /// A missing set or attribute is not handled here; every caller wraps the call in its own
        /// per-item try.
        /// </summary>
        static string Value(AttributeSets sets, string attribute)
        {
            return Convert.ToString(sets[Set][attribute].Value) ?? "";
        }

        /// <summary>
        /// Falls back to the stored name when the coating list is null or has no entry with that
        /// internal name.
        /// </summary>
        static string CoatingName(string stored)
        {
            var coating = FX64_Utility.Coatings?.FirstOrDefault(c => c.InternalName == stored);
            return coating == null ? stored : coating.CoatingName;
        }

        /// <summary>
        /// Suppressed occurrences are skipped, and so are those whose text delegate returns null. A
        /// failure is logged and loses only that occurrence.
        /// </summary>
        static void AddComponents(AssemblyDocument asm, List<OpticalFinding> findings,
                                  string attribute, string value, OpticalKind kind, Func<ComponentOccurrence, string> text)
        {
            foreach (var occ in Find(asm, attribute, value).OfType<ComponentOccurrence>())
            {
                try
                {
                    if (occ.Suppressed) continue;
                    string decoded = text(occ);
                    if (decoded == null) continue;
                    findings.Add(new OpticalFinding { Path = PathOf(occ), Kind = kind, Value = decoded });
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }

        static void AddFaces(AssemblyDocument asm, List<OpticalFinding> findings,
                             string attribute, OpticalKind kind, Func<FaceProxy, string> text)
        {
            // Unlike AddComponents, a null text is kept here as the finding's value.
            foreach (var face in Find(asm, attribute, kind == OpticalKind.Scattering ? null : "*").OfType<FaceProxy>())
            {
                try
                {
                    var occ = face.ContainingOccurrence;
                    if (occ.Suppressed) continue;
                    // Light and image faces are active unless FX64_LightSource_Checked is present
                    // and false, so a missing flag counts as active. All other face kinds stay
                    // active.
                    bool active = true;
                    if (kind == OpticalKind.LightSourceFace || kind == OpticalKind.LightSourceImage)
                    {
                        var set = face.AttributeSets[Set];
                        active = !set.NameIsUsed["FX64_LightSource_Checked"] ||
                                 Convert.ToBoolean(set["FX64_LightSource_Checked"].Value);
                    }
                    // The face is kept as the target. Its transient key has the same form
                    // TryLocate returns for a selected face.
                    findings.Add(new OpticalFinding
                    {
                        Path = PathOf(occ), Kind = kind, Value = text(face),
                        FaceKey = face.TransientKey.ToString(), Active = active, Target = face
                    });
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }

        /// <summary>
        /// optical holds each path with a finding, and containers holds each proper ancestor path
        /// of one. derived holds the paths marked with FX64_Type, which Walk uses to expand whole
        /// subassemblies.
        /// </summary>
        static List<OpticalComponent> Components(AssemblyDocument asm, List<OpticalFinding> findings)
        {
            var optical = new HashSet<string>();
            var containers = new HashSet<string>();
            var derived = new HashSet<string>(findings.Where(f => f.Kind == OpticalKind.ComponentType).Select(f => f.Path));
            foreach (var finding in findings)
            {
                optical.Add(finding.Path);
                // Each separator position ends an ancestor prefix. With "/" standing for
                // Separator, the path A/B/C adds A and A/B here, while A/B/C goes only into
                // optical.
                int cut = finding.Path.IndexOf(Separator);
                while (cut >= 0)
                {
                    containers.Add(finding.Path.Substring(0, cut));
                    cut = finding.Path.IndexOf(Separator, cut + 1);
                }
            }
            var result = new List<OpticalComponent>();
            Walk(asm.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>(), null, false, optical, containers, derived, result);
            // Must run after Walk because it reads IsVisible from the built components.
            SourceStates(asm, findings, result);
            return result;
        }

        /// <summary>
        /// Sets the on-state of the light sources: a source switched off in the old browser counts as off,
        /// as does a hidden source while invisible parts are ignored.
        /// </summary>
        static void SourceStates(AssemblyDocument asm, List<OpticalFinding> findings, List<OpticalComponent> components)
        {
            // Relies on OpticalKind ordering the component light-source kinds at or before
            // LightSourceSun.
            var lights = new HashSet<string>(findings.Where(f => f.Kind <= OpticalKind.LightSourceSun).Select(f => f.Path));
            if (lights.Count == 0) return;
            var unchecked_ = Classes.FX64_SimulationSources.UncheckedInOldBrowser(asm);
            // Despite its name, this holds IgnoreInvisibleParts. When it is true a hidden source
            // is off; when it is false, visibility does not matter.
            bool visible = FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreInvisibleParts;
            foreach (var item in components.Where(c => lights.Contains(c.Path)))
            {
                try
                {
                    var occ = (ComponentOccurrence)item.Occurrence;
                    item.IsOn = !Classes.FX64_SimulationSources.IsSwitchedOff(occ, unchecked_) && (item.IsVisible || !visible);
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }

        /// <summary>
        /// Depth-first, with each parent added before its children. all is true inside a
        /// subassembly marked with FX64_Type, where every unsuppressed child is listed whether or
        /// not it has findings.
        /// </summary>
        static void Walk(IEnumerable<ComponentOccurrence> occurrences, string parentPath, bool all,
                         HashSet<string> optical, HashSet<string> containers, HashSet<string> inserted,
                         List<OpticalComponent> result)
        {
            foreach (var occ in occurrences)
            {
                try
                {
                    if (occ.Suppressed) continue;
                    string path = parentPath == null ? occ.Name : parentPath + Separator + occ.Name;
                    bool container = containers.Contains(path);
                    // Outside such a subtree, an occurrence is kept only if it has a finding or is
                    // an ancestor of one.
                    if (!all && !container && !optical.Contains(path)) continue;
                    bool assembly = (int)occ.DefinitionDocumentType == (int)DocumentTypeEnum.kAssemblyDocumentObject;
                    result.Add(new OpticalComponent
                    {
                        Path = path, ParentPath = parentPath, Name = occ.Name,
                        IsAssembly = assembly, IsVisible = occ.Visible, Occurrence = occ
                    });
                    // Once showAll is set it passes to every level below. Otherwise the walk
                    // descends only through container paths.
                    bool showAll = all || (assembly && inserted.Contains(path));
                    if (container || (assembly && showAll))
                        Walk(occ.SubOccurrences.OfType<ComponentOccurrence>(), path, showAll, optical, containers, inserted, result);
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }
    }
}
