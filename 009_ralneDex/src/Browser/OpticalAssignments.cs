/*
 * Adds and removes optical data on parts and faces of an Inventor assembly, stored as attributes
 * in a single attribute set. Assign takes one fitting object from the current selection or lets
 * the user pick one, and confirms the assembly is still the active document. It then returns early
 * if the object is already marked, and otherwise writes the entry. Remove deletes attributes,
 * occurrences or sun-course graphics depending on the kind. Every change runs through
 * InTransaction, which ends the transaction on success and aborts it and rethrows on any
 * exception.
 */
using ralneDex.Classes;
using ralneDex.Controls.Treeview;
using System;
using System.Linq;
using System.Collections.Generic;
using Inventor;

namespace ralneDex.Browser
{
    /// <summary>
    /// Weist der Optik-Baum Daten zu und entfernt sie wieder. Jede Änderung
    /// geschieht in einer Inventor-Transaktion, schlägt sie fehl, geht
    /// sie zurück.
    ///
    /// Das Material hängt am Bauteil, der Rest an einer Fläche.
    ///
    /// Bereits Zugewiesenes bleibt: kein doppelter Eintrag. Das Material
    /// eines Detektors lässt sich nicht ändern.
    /// </summary>
    static class OpticalAssignments
    {
        /// <summary>
        /// Name of the attribute set that Has, Delete and HasLightFace look into; every attribute
        /// this class reads or deletes lives in this set.
        /// </summary>
        private const string Set = "FX64_Optic_Attributes";

        /// <summary>
        /// Weist die Optik und gibt zurück, was gewählt wurde, ohne Auswahl nichts.
        /// </summary>
        internal static object Assign(Inventor.Application app, Inventor.AssemblyDocument asm,
                                      OpticalKind kind, Inventor.ComponentOccurrence? component,
                                      bool german)
        {
            if (kind == OpticalKind.Material)
            {
                // A passed part is used directly. Otherwise a single selected part occurrence is
                // taken, and only when there is none is the user asked to pick a leaf occurrence,
                // which is not checked again by IsPart.
                Inventor.ComponentOccurrence? part =
                    !IsPart(component)
                        ? Selected<Inventor.ComponentOccurrence>(asm, IsPart) ??
                          Pick<Inventor.ComponentOccurrence>(
                              SelectionFilterEnum.kAssemblyLeafOccurrenceFilter,
                              german ? "Bauteil für das Material wählen (Esc bricht ab)"
                                     : Lang.Tr("Select the part for the material (Esc cancels)"))
                        : component;
                // Null means nothing was chosen or the pick was cancelled. If another document
                // became active meanwhile, nothing is changed and null is returned.
                if (part is null || app.ActiveDocument != asm) return null;

                // The detector check runs before any transaction is opened, so the exception
                // reaches the caller with the model unchanged.
                if (FX64_Utility.CheckOccurenceType(part).Contains("Detector"))
                    throw new InvalidOperationException(german
                        ? "Das Material eines Detektors lässt sich nicht ändern."
                        : Lang.Tr("The material of a detector cannot be changed."));

                // Ein bestehendes Material bleibt unangetastet, nur ohne
                // Material wird Glas zugewiesen.
                var material = Has(part.AttributeSets, "FX64_Material")
                    ? Convert.ToString(part.AttributeSets[Set]["FX64_Material"].Value) : "";
                // A missing attribute yields "", and "-" counts the same. Any other value returns
                // the part without opening a transaction.
                if (material == "" || material == "-")
                    InTransaction(app, asm,
                        german ? "Material zuweisen" : Lang.Tr("Assign material"),
                        () =>
                        {
                            // Setting the material and initializing the entry share one
                            // transaction, so if the second call throws, the material change is
                            // rolled back too.
                            FX64_Utility.SetOccurrenceMaterial(part, FX64_Utility.materialType.Glass);
                            FX64_Utility.InitializeNewItem(part, FX64_TreeViewFolder.OpticDataTypesEnum.Material);
                        });
                return part;
            }

            // Unlike the part case, any single selected face proxy is accepted, because the filter
            // always returns true.
            var face = Selected<Inventor.FaceProxy>(asm, f => true) ??
                       Pick<Inventor.FaceProxy>(SelectionFilterEnum.kPartFaceFilter,
                                                Prompt(kind, german));
            if (face is null || app.ActiveDocument != asm) return null;

            // Each kind has one marker attribute whose presence means the face is already
            // assigned. Any kind other than LightSourceFace, Coating or Grating falls to
            // ScatteringWeight.
            var marker = kind == OpticalKind.LightSourceFace
                ? "FX64_LightSource_LightFace" : kind switch
                {
                    OpticalKind.Coating => "Coating",
                    OpticalKind.Grating => "GratingType",
                    _                   => "ScatteringWeight",
                };
            // An already marked face is returned without a transaction, which prevents a duplicate
            // entry.
            if (Has(face.AttributeSets, marker)) return face;

            InTransaction(app, asm,
                (german ? "Zuweisen: " : Lang.Tr("Assign: ")) + OpticalTree.Title(kind, german), () =>
            {
                if (kind == OpticalKind.LightSourceFace)
                {
                    var occ = face.ContainingOccurrence;
                    // The part is initialized as a light source only once. A second light face on
                    // a part that already has a source GUID adds just the face entry.
                    if (!Has(occ.AttributeSets, "FX64_LightSource_GUID"))
                        FX64_Utility.InitializeNewItem(occ, FX64_TreeViewFolder.OpticDataTypesEnum.LightSource);
                    FX64_Utility.InitializeNewItem(face, FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceFace);
                }
                else
                {
                    // The default branch maps to Scattering, matching the ScatteringWeight marker
                    // chosen above.
                    FX64_Utility.InitializeNewItem(face, kind switch
                    {
                        OpticalKind.Coating => FX64_TreeViewFolder.OpticDataTypesEnum.Coating,
                        OpticalKind.Grating => FX64_TreeViewFolder.OpticDataTypesEnum.Grating,
                        _                   => FX64_TreeViewFolder.OpticDataTypesEnum.Scattering,
                    });
                }
            });
            return face;
        }

        /// <summary>
        /// Nimmt eine Zuweisung zurück: an den Flächen und, je nach Art,
        /// auch am Bauteil.
        /// </summary>
        internal static void Remove(Inventor.Application app, Inventor.AssemblyDocument asm,
                                    OpticalKind kind, Inventor.ComponentOccurrence occurrence,
                                    IReadOnlyList<Inventor.FaceProxy> faces,
                                    bool wholeEntry, bool german)
        {
            // The whole switch runs in one transaction. A kind without a case changes nothing but
            // still opens and ends a transaction.
            InTransaction(app, asm,
                (german ? "Entfernen: " : Lang.Tr("Remove: ")) + OpticalTree.Title(kind, german), () =>
            {
                switch (kind)
                {
                    case OpticalKind.Material:
                        // A failure to reset the material is logged and swallowed, so the
                        // attribute is still deleted and the transaction is not aborted.
                        try { FX64_Utility.SetOccurrenceMaterial(occurrence, FX64_Utility.materialType.Default); }
                        catch (Exception x) { FX64_Utility.LogException(x); }
                        Delete(occurrence.AttributeSets, "FX64_Material");
                        break;

                    case OpticalKind.Coating:
                    {
                        foreach (var face in faces)
                        {
                            // Each face loses its coating and its refractive index. With
                            // wholeEntry, the part-level Coating and RefractiveIndex attributes
                            // are removed as well.
                            FX64_Utility.SetCoatingToFace(face, null);
                            Delete(face.AttributeSets, "RefractiveIndex");
                        }
                        if (wholeEntry)
                            Delete(occurrence.AttributeSets, "Coating", "RefractiveIndex");
                        break;
                    }

                    case OpticalKind.Grating:
                        foreach (var face in faces)
                            Delete(face.AttributeSets, GratingAttributes);
                        break;

                    case OpticalKind.Scattering:
                        foreach (var face in faces)
                            Delete(face.AttributeSets, "ScatteringWeight");
                        break;

                    case OpticalKind.LightSourceFace:
                        foreach (var face in faces)
                            Delete(face.AttributeSets, "FX64_LightSource_LightFace", "FX64_LightSource_Checked");
                        // Ohne weitere Leuchtflächen und ohne Quellentyp verliert
                        // das Bauteil alle Angaben der Quelle.
                        if (!HasLightFace(asm, occurrence)
                            && !Has(occurrence.AttributeSets, "FX64_LightSource_Type")
                            && occurrence.AttributeSets.NameIsUsed[Set])
                            Delete(occurrence.AttributeSets,
                                   occurrence.AttributeSets[Set].OfType<Inventor.Attribute>().Select(a => a.Name)
                                       .Where(n => n.StartsWith("FX64_LightSource_")).ToArray());
                        break;

                    case OpticalKind.Detector:
                        FX64_Detectors.Remove(asm, occurrence);
                        break;

                    case OpticalKind.LightSourceSun:
                        // The sun course is removed before the occurrence, because its name is
                        // built from the GUID attribute read from that occurrence.
                        DeleteSunCourse(asm, occurrence);
                        occurrence.Delete();
                        break;

                    case OpticalKind.LightSourceImage:
                    case OpticalKind.LightSourceIes:
                    case OpticalKind.LightSourcePoint:
                        occurrence.Delete();
                        break;
                }
            });
        }

        /// <summary>
        /// Entfernt mit der Quelle auch ihren Sonnengang. Dessen Graphik trägt
        /// die ID der Quelle im Namen.
        /// </summary>
        internal static void DeleteSunCourse(Inventor.AssemblyDocument asm,
                                             Inventor.ComponentOccurrence occurrence)
        {
            // Without a GUID no name can be built, so nothing is deleted.
            if (!Has(occurrence.AttributeSets, "FX64_LightSource_GUID")) return;
            var name = "FX64_LambdaSpectSunLightCourse_" +
                       occurrence.AttributeSets[Set]["FX64_LightSource_GUID"].Value;
            // The two deletions are independent. Any exception is logged and not rethrown, so the
            // second deletion still runs and an enclosing transaction is not aborted.
            try { asm.GraphicsDataSetsCollection[name].Delete(); }
            catch (Exception x) { FX64_Utility.LogException(x); }
            try { asm.ComponentDefinition.ClientGraphicsCollection[name].Delete(); }
            catch (Exception x) { FX64_Utility.LogException(x); }
        }

        private static readonly string[] GratingAttributes =
            { "GratingType", "GrooveDensityX", "GrooveDensityY", "GrooveDenistyY",
              "TransmissionPercent", "ReflectionPercent" };

        // --- Auswahl -------------------------------------------------------

        /// <summary>
        /// Aufforderung zur Flächenwahl je nach Art der Zuweisung.
        /// </summary>
        private static string Prompt(OpticalKind kind, bool german) => kind switch
        {
            OpticalKind.LightSourceFace =>
                german ? "Leuchtfläche wählen (Esc bricht ab)"
                       : Lang.Tr("Select the light emitting face (Esc cancels)"),
            OpticalKind.Coating =>
                german ? "Fläche für die Beschichtung wählen (Esc bricht ab)"
                       : Lang.Tr("Select the face for the coating (Esc cancels)"),
            OpticalKind.Grating =>
                german ? "Fläche für das Gitter wählen (Esc bricht ab)"
                       : Lang.Tr("Select the face for the grating (Esc cancels)"),
            _ => german ? "Fläche für die Streuung wählen (Esc bricht ab)"
                        : Lang.Tr("Select the face for the scattering (Esc cancels)"),
        };

        /// <summary>
        /// Null yields false, so Assign falls back to the selection or a pick.
        /// </summary>
        private static bool IsPart(Inventor.ComponentOccurrence? occ) =>
            occ is not null && occ.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject;

        /// <summary>
        /// Nimmt die aktuelle Auswahl, wenn sie aus genau einem passenden
        /// Objekt besteht.
        /// </summary>
        private static T? Selected<T>(Inventor.AssemblyDocument asm, Func<T, bool> fits) where T : class
        {
            // SelectSet is indexed from 1, so [1] is its only element. Any other count returns
            // null, and the caller then lets the user pick.
            if (asm.SelectSet.Count != 1) return null;
            return asm.SelectSet[1] is T t && fits(t) ? t : null;
        }

        /// <summary>
        /// Leert die Auswahl und lässt den Benutzer ein Objekt im Modell wählen.
        /// </summary>
        private static T? Pick<T>(SelectionFilterEnum filter, string prompt) where T : class
        {
            // The selection of the application's active document is cleared, so the pick starts
            // from an empty selection.
            FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
            return new FX64_InventorObjectSelection { Prompt = prompt }.SelectInventorEntity<T>(
                filter, FX64_InventorObjectSelection.EdgeEnum.Any);
        }

        // --- Daten ---------------------------------------------------------

        private static bool Has(AttributeSets sets, string attribute) =>
            sets.NameIsUsed[Set] && sets[Set].NameIsUsed[attribute];

        /// <summary>
        /// Missing attributes, or a missing set, are skipped, so passing names that are absent does
        /// nothing for them.
        /// </summary>
        private static void Delete(AttributeSets sets, params string[] attributes)
        {
            foreach (var attribute in attributes)
                if (Has(sets, attribute)) sets[Set][attribute].Delete();
        }

        /// <summary>
        /// Prüft, ob am Bauteil noch eine Leuchtfläche zugewiesen ist.
        /// </summary>
        private static bool HasLightFace(Inventor.AssemblyDocument asm,
                                         Inventor.ComponentOccurrence occurrence)
        {
            // All objects carrying the light-face attribute with any value are searched, and only
            // face proxies are kept. A face counts when its containing occurrence has the same
            // path as the given occurrence.
            var path = FX64_Detectors.PathOf(occurrence);
            return asm.AttributeManager
                      .FindObjects(Set, "FX64_LightSource_LightFace", "*")
                      .OfType<Inventor.FaceProxy>()
                      .Any(face => FX64_Detectors.PathOf(face.ContainingOccurrence) == path);
        }

        // --- Transaktion ---------------------------------------------------

        internal static void InTransaction(Inventor.Application app, Inventor.AssemblyDocument asm,
                                           string name, Action change)
        {
            // The undo entry appears as "LambdaSpect " followed by the given name.
            var transaction = app.TransactionManager.StartTransaction(asm, "LambdaSpect " + name);
            try
            {
                // End runs only after change returns. The bare catch covers every exception,
                // aborts the transaction and rethrows it unchanged to the caller.
                change();
                transaction.End();
            }
            catch
            {
                transaction.Abort();
                throw;
            }
        }
    }
}
