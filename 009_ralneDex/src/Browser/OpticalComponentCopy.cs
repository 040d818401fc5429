/*
 * Copies an optical component occurrence inside an assembly and deletes one. When copying, it
 * keeps the optical attributes of the copy consistent with the source. Copy first decides whether
 * the part needs its own file. Parts with an FX64_Type attribute or detector data are saved under
 * a new free file name together with their sketch pictures; other definitions are placed again
 * from their existing file. The copy goes above the source at the first free height. Inside one
 * transaction, the occurrence, its faces and its sub-occurrences get the source's optical
 * attribute set, with new GUIDs and rewritten detector names. CanCopy and CanDelete limit both
 * operations to top-level occurrences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Inventor;
using ralneDex.Classes;
using Attribute = Inventor.Attribute;
using File = System.IO.File;
using Path = System.IO.Path;

namespace ralneDex.Browser
{
    // Copies and deletes optical components (parts and assemblies) that are placed in an
    // assembly.
    internal static class OpticalComponentCopy
    {
        /// <summary>
        /// Only top-level occurrences that are not pattern elements can be deleted, and a null
        /// occurrence yields false.
        /// </summary>
        internal static bool CanDelete(ComponentOccurrence occurrence)
        {
            return occurrence != null && occurrence.ParentOccurrence == null
                && !occurrence.IsPatternElement;
        }

        /// <summary>
        /// An occurrence whose FX64_LightSource_Type reads "Sun" is refused. A missing attribute
        /// counts as an empty string, so such an occurrence stays copyable.
        /// </summary>
        internal static bool CanCopy(ComponentOccurrence occurrence)
        {
            return occurrence != null && occurrence.ParentOccurrence == null
                && (Text(occurrence, "FX64_LightSource_Type") ?? "") != "Sun";
        }

        /// <summary>
        /// german picks the language of messages and the transaction name; otherwise the texts go
        /// through Lang.Tr.
        /// </summary>
        internal static ComponentOccurrence Copy(Application app, AssemblyDocument asm,
                                                 ComponentOccurrence source, bool german)
        {
            // An unsaved assembly has an empty full file name, so this check throws before any
            // file is written.
            if (asm.FullFileName == "")
                throw new InvalidOperationException(
                    german ? "Bitte zuerst die Baugruppe speichern." : Lang.Tr("Please save the assembly first."));

            var definition = (Document)source.Definition.Document;
            // Assemblies and plain parts are placed again from their existing definition file, so
            // the copy shares that file with the source.
            bool linked = source.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject
                          && (Text(source, "FX64_Type") != null || HasDetector(source));
            string file = linked ? CopyPartFile(app, (PartDocument)definition, german) : definition.FullFileName;

            // The free position is computed before the transaction, from the occurrences present
            // before the copy is added.
            var position = FreePosition(asm, source);
            ComponentOccurrence copy = null;
            OpticalAssignments.InTransaction(app, asm,
                german ? "Bauteil kopieren" : Lang.Tr("Copy component"), () =>
            {
                copy = asm.ComponentDefinition.Occurrences.Add(file, position);
                copy.Grounded = source.Grounded;
                // A fresh dictionary per copy lets every old GUID map to one new GUID across the
                // occurrence, its faces and its sub-occurrences, while separate copies never share
                // GUIDs.
                CopyProperties(source, copy, new Dictionary<string, string>(),
                               source.Name, copy.Name);
                if (copy.Visible != source.Visible)
                    copy.Visible = source.Visible;
                asm.Update2(true);
            });
            return copy;
        }

        internal static void Delete(Application app, AssemblyDocument asm, ComponentOccurrence occurrence,
                                    bool german)
        {
            // The transaction name carries the occurrence name.
            OpticalAssignments.InTransaction(app, asm,
                (german ? "Bauteil löschen: " : Lang.Tr("Delete component: ")) + occurrence.Name, () =>
            {
                // Detector data and sun course data are removed while the occurrence still exists,
                // because both calls receive it before Delete runs.
                if (HasDetector(occurrence))
                    FX64_Detectors.Remove(asm, occurrence);
                OpticalAssignments.DeleteSunCourse(asm, occurrence);
                occurrence.Delete();
            });
        }

        // The attribute set that holds the optical data.
        private const string Set = "FX64_Optic_Attributes";
        private const string DetectorName = "FX64_LightDetector_Name";
        private const string DetectorId = "FX64_LightDetector_GUID";
        private const string SourceId = "FX64_LightSource_GUID";
        private const double Gap = 0.5;

        /// <summary>
        /// Returns null when the attribute set or the attribute is absent, so callers can tell a
        /// missing value from an empty one.
        /// </summary>
        private static string Text(ComponentOccurrence occurrence, string attribute)
        {
            if (!occurrence.AttributeSets.get_NameIsUsed(Set)
                || !occurrence.AttributeSets.get_Item(Set).get_NameIsUsed(attribute))
                return null;
            return Convert.ToString(occurrence.AttributeSets.get_Item(Set).get_Item(attribute).Value);
        }

        private static bool HasDetector(ComponentOccurrence occurrence)
        {
            // Detector data may sit on the occurrence itself or on any face of its bodies.
            return Text(occurrence, DetectorName) != null
                   || Faces(occurrence).Any(face => face.AttributeSets.get_NameIsUsed(Set)
                                                    && face.AttributeSets.get_Item(Set).get_NameIsUsed(DetectorName));
        }

        private static IEnumerable<Face> Faces(ComponentOccurrence occurrence)
        {
            // Faces are flattened across the surface bodies in collection order. CopyProperties
            // pairs source and copy faces by this order.
            return occurrence.SurfaceBodies.OfType<SurfaceBody>()
                             .SelectMany(body => body.Faces.OfType<Face>());
        }

        // A linked optical part must own its file so that its data follows the copy. Its
        // sketch pictures follow to a free file name, and the copy gets its own file name.
        private static string CopyPartFile(Application app, PartDocument part, bool german)
        {
            string name = Path.GetFileNameWithoutExtension(part.FullFileName);
            string file = "";
            // createCurrentOccurrenceName fills file through ref, and a false result aborts the
            // copy before anything is saved.
            if (!FX64_Utility.createCurrentOccurrenceName(".ipt", name, ref file))
                throw new InvalidOperationException(
                    (german ? "Kein freier Dateiname für " : Lang.Tr("No free file name for ")) + name + ".");

            // The picture files count as well when looking for a free file name.
            string baseFile = Path.ChangeExtension(file, null);
            // Each retry builds on the name from createCurrentOccurrenceName. If Lens7.ipt or
            // Lens7.png exists, Lens7_2 is tried, then Lens7_3, until neither extension exists.
            for (int no = 2; File.Exists(baseFile + ".ipt") || File.Exists(baseFile + ".png"); no++)
                baseFile = Path.ChangeExtension(file, null) + "_" + no;
            file = baseFile + ".ipt";

            // The previous SilentOperation value is restored in finally, so a failing SaveAs or
            // picture copy does not leave prompts switched off.
            bool silent = app.SilentOperation;
            try
            {
                app.SilentOperation = true;
                // With the copy flag set, the open part document keeps its own file, and only the
                // new file is written.
                part.SaveAs(file, true);
                // Runs after SaveAs because it opens the new file to repoint its sketch images.
                CopyPictures(app, file);
            }
            finally
            {
                app.SilentOperation = silent;
            }
            return file;
        }

        private static void CopyPictures(Application app, string file)
        {
            // Opened without a visible window, and always closed in finally.
            var document = (PartDocument)app.Documents.Open(file, false);
            try
            {
                // no both counts the copied pictures and chooses the suffix, and it is shared
                // across all sketches of the part.
                int no = 0;
                foreach (PlanarSketch sketch in document.ComponentDefinition.Sketches)
                {
                    for (int image = 1; image <= sketch.SketchImages.Count; image++)
                    {
                        var descriptor = sketch.SketchImages[image].ReferencedFileDescriptor;
                        // Images without a descriptor or with a missing file are skipped and use
                        // up no suffix.
                        if (descriptor == null)
                            continue;
                        string old = descriptor.FullFileName;
                        if (!File.Exists(old))
                            continue;
                        // no++ is read before it is incremented. For Lens7.ipt with a.png then
                        // b.jpg, the targets are Lens7.png and Lens7_2.jpg.
                        // A target name that already exists is passed over for the next suffix.
                        string target;
                        do
                            target = Path.ChangeExtension(file, null) + (no++ == 0 ? "" : "_" + no)
                                     + Path.GetExtension(old);
                        while (File.Exists(target));
                        File.Copy(old, target, false);
                        // Normal clears attributes such as read-only that File.Copy carries over
                        // from the source picture.
                        File.SetAttributes(target, FileAttributes.Normal);
                        FX64_Utility.ReplacePicture(descriptor, target);
                    }
                }
                // Without any copied picture, the document is closed unchanged, with no update or
                // save.
                if (no == 0)
                    return;
                document.Update();
                document.Save();
            }
            finally
            {
                // Inventor's Close(true) skips saving, so only the explicit Save above writes
                // changes.
                document.Close(true);
            }
        }

        // Above the original, one component height plus the gap per step, at the first
        // position that no other component takes.
        private static Matrix FreePosition(AssemblyDocument asm, ComponentOccurrence source)
        {
            var box = source.RangeBox;
            // Example: a range box from Y 1 to Y 3 gives a step of 2 + 0.5 = 2.5. A source at y =
            // 10 then tries 12.5, then 15, and so on.
            double step = box.MaxPoint.Y - box.MinPoint.Y + Gap;

            var matrix = source.Transformation;
            // Only the Y translation of this matrix is changed later, so the returned position
            // keeps the source's rotation and its X and Z.
            double x = matrix.get_Cell(1, 4), y = matrix.get_Cell(2, 4), z = matrix.get_Cell(3, 4);

            // Suppressed occurrences do not block a slot.
            var occupied = asm.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>()
                              .Where(o => !o.Suppressed)
                              .Select(o => o.Transformation).ToList();
            int free = 1;
            // A slot counts as taken when some occurrence's translation matches it within 0.001 on
            // all three axes. The search starts at one step, so the source's own position is never
            // tested.
            while (occupied.Any(m => Math.Abs(m.get_Cell(1, 4) - x) < 0.001
                                     && Math.Abs(m.get_Cell(2, 4) - (y + free * step)) < 0.001
                                     && Math.Abs(m.get_Cell(3, 4) - z) < 0.001))
                free++;

            matrix.set_Cell(2, 4, y + free * step);
            return matrix;
        }

        // Copies the optical attributes of the occurrence, of its faces and of its
        // sub-occurrences.
        private static void CopyProperties(ComponentOccurrence source, ComponentOccurrence copy,
                                           Dictionary<string, string> ids, string oldName, string newName)
        {
            // The target is passed as a function so that the copy's attribute sets are only
            // touched when the source has optical attributes.
            CopySets(source.AttributeSets, () => copy.AttributeSets, ids, oldName, newName);

            var sourceFaces = Faces(source).ToList();
            var copiedFaces = Faces(copy).ToList();
            // Faces are paired by index, so differing face counts throw instead of mismatching the
            // attributes.
            if (sourceFaces.Count != copiedFaces.Count)
                throw new InvalidOperationException(
                    "Copy: the faces of '" + source.Name + "' and '" + copy.Name + "' differ.");
            for (int face = 0; face < sourceFaces.Count; face++)
            {
                var target = copiedFaces[face];
                CopySets(sourceFaces[face].AttributeSets, () => target.AttributeSets, ids, oldName, newName);
            }

            // Only assembly definitions have sub-occurrences to recurse into.
            if (source.DefinitionDocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
                return;
            var sourceSub = source.SubOccurrences.OfType<ComponentOccurrence>().ToList();
            var copySub = copy.SubOccurrences.OfType<ComponentOccurrence>().ToList();
            // Sub-occurrences are paired by index up to the shorter list, and any extra entries
            // are left unchanged.
            for (int sub = 0; sub < Math.Min(sourceSub.Count, copySub.Count); sub++)
                CopyProperties(sourceSub[sub], copySub[sub], ids, oldName, newName);
        }

        private static void CopySets(AttributeSets source, Func<AttributeSets> target,
                                     Dictionary<string, string> ids, string oldName, string newName)
        {
            // A missing or empty source set creates nothing on the target.
            if (!source.get_NameIsUsed(Set))
                return;
            var attributes = source.get_Item(Set).OfType<Attribute>().ToList();
            if (attributes.Count == 0)
                return;

            var sets = target();
            // An existing optical set on the target is reused, and its matching attributes are
            // overwritten below.
            var set = sets.get_NameIsUsed(Set) ? sets.get_Item(Set) : sets.Add(Set, false);
            foreach (var original in attributes)
            {
                object value = original.Value;
                if (original.Name == SourceId || original.Name == DetectorId)
                {
                    // One copy gets one GUID: the emission and the data of this detector
                    // belong together.
                    string oldId = Convert.ToString(value);
                    // Example: a source GUID A found on the occurrence and again on a face becomes
                    // the same new GUID both times.
                    if (!ids.TryGetValue(oldId, out string newId))
                        ids[oldId] = newId = Guid.NewGuid().ToString();
                    value = newId;
                }
                else if (original.Name == DetectorName)
                {
                    string name = Convert.ToString(value);
                    // With old name Lens:1 and new name Lens:2, "Lens:1 / Face3" becomes "Lens:2 /
                    // Face3", while "Sensor" becomes "Sensor (Lens:2)".
                    value = name.StartsWith(oldName + " / ")
                        ? newName + name.Substring(oldName.Length)
                        : name + " (" + newName + ")";
                }

                // An existing attribute takes the new value; otherwise it is added with the
                // source's value type.
                if (set.get_NameIsUsed(original.Name))
                    set.get_Item(original.Name).Value = value;
                else
                    set.Add(original.Name, original.ValueType, value);
            }
        }
    }
}
