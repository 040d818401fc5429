/*
 * Generates and edits Inventor part files for revolved optics. Insert checks for a saved active
 * assembly, picks a free file name, and has Create build, save and close the part invisibly. It
 * then places the part grounded and tags it with type, spec and material attributes. Update works
 * on an occurrence already placed: inside one transaction it deletes the old revolve feature,
 * rebuilds it, and refits the placement, aborting everything on failure. Both paths share Build
 * (sketch, full revolve, face naming) and Describe. Material and description failures are logged
 * rather than thrown.
 */
using Inventor;
using System;
using System.Linq;
using ralneDex.Catalog;
using ralneDex.Optics;

namespace ralneDex.Generators
{
    /// <summary>
    /// Gemeinsamer Kern der Rotationsteile. Die eigentliche Skizze kommt aus
    /// <see cref="CatalogLensPart"/>.
    /// </summary>
    static class RevolvedOpticPart
    {
        /// <summary>
        /// Name of the attribute set that Build creates, or reuses, on each named face to hold
        /// FX64_FaceName.
        /// </summary>
        const string AttributeSetName = "FX64_Optic_Attributes";

        /// <summary>
        /// Looks up the glass by name and returns the index that glass computes for the wavelength.
        /// An unknown name throws, with the message in German when Language is "Deutsch" and
        /// translated otherwise.
        /// </summary>
        internal static double RefractiveIndex(string glassName, double wavelength)
        {
            OpticData.Glass glass = FX64_Utility.GetGlassByName(glassName);
            if (glass == null)
                throw new InvalidOperationException(
                    (FX64_Utility.Language == "Deutsch" ? "Glas nicht vorhanden: " : Lang.Tr("Glass not available: ")) + glassName);

            return glass.GetRefractiveIndex(wavelength, 0.0001);
        }

        internal static string ReadSpec(ComponentOccurrence occurrence, string attribute) =>
            Extensions.GetAttribute<string>(occurrence, attribute, "");

        /// <summary>Bauteil anlegen und im aktiven Modell platzieren.</summary>
        internal static ComponentOccurrence Insert(RevolvedOptic optic, Matrix position)
        {
            bool german = FX64_Utility.Language == "Deutsch";

            Application app = FX64_Utility.InvApp;
            // The pattern match checks the type and binds target in one step, so a part or drawing
            // document is rejected here.
            if (app.ActiveDocument is not AssemblyDocument target)
                throw new InvalidOperationException(german ? "Keine Baugruppe aktiv." : Lang.Tr("No active assembly."));
            // An assembly that has never been saved has an empty FullFileName.
            if (target.FullFileName == "")
                throw new InvalidOperationException(german ? "Bitte zuerst die Baugruppe speichern." : Lang.Tr("Please save the assembly first."));

            // Replaces every invalid file-name character with an underscore, so "A/B:C" becomes
            // "A_B_C". Adjacent invalid characters give adjacent underscores.
            string file = string.Join("_", optic.FileName.Split(System.IO.Path.GetInvalidFileNameChars()));
            string fullFileName = "";
            if (!FX64_Utility.createCurrentOccurrenceName(optic.Type + ".ipt", file, ref fullFileName))
                throw new InvalidOperationException((german ? "Kein freier Dateiname für " : Lang.Tr("No free file name for ")) + file + ".");

            // The part file must exist on disk before Occurrences.Add can reference it.
            Create(app, fullFileName, optic);

            ComponentOccurrence placed = target.ComponentDefinition.Occurrences.Add(fullFileName, position);
            placed.Grounded = true;

            Extensions.SetAttribute(placed, "FX64_Type", optic.Type, ValueTypeEnum.kStringType);
            Extensions.SetAttribute(placed, optic.SpecAttribute, optic.Spec, ValueTypeEnum.kStringType);
            SetMaterial(placed, optic.Glass);

            target.Update2(true);
            return placed;
        }

        /// <summary>Rotationsprofil im vorhandenen Bauteil tauschen.</summary>
        internal static void Update(ComponentOccurrence occurrence, RevolvedOptic optic)
        {
            bool german = FX64_Utility.Language == "Deutsch";

            Application app = FX64_Utility.InvApp;
            // Callers must have an assembly active, otherwise this cast throws before any
            // transaction starts.
            var target = (AssemblyDocument)app.ActiveDocument;

            PartComponentDefinition definition = (PartComponentDefinition)occurrence.Definition;
            // Either feature name is accepted, but Build always renames the rebuilt feature to
            // FeatureName.
            RevolveFeature feature =
                definition.Features.RevolveFeatures
                .OfType<RevolveFeature>()
                .FirstOrDefault(f => f.Name == optic.FeatureName || f.Name == optic.OtherFeatureName);
            if (feature == null)
                throw new InvalidOperationException(
                    german ? $"Das Element „{optic.FeatureName}“ fehlt im Bauteil." : Lang.Trf($"The feature '{optic.FeatureName}' is missing in the part."));

            // Groups the delete and rebuild into one undo step. On any exception, Abort rolls it
            // back and the bare throw rethrows with the original stack.
            Transaction trans = app.TransactionManager.StartTransaction(target, "LambdaSpect " + optic.FeatureName);
            try
            {
                // All three Retain flags are false, so the feature's consumed sketch and its
                // dependents are removed too. Build then adds a fresh sketch.
                feature.Delete(false, false, false);
                Build(app, definition, optic);
                Describe((PartDocument)definition.Document, optic.Description);

                // Part-Änderungen erst sichtbar machen, bevor das Eltern-
                // Modell über die neue Geometrie einpasst.
                ((PartDocument)definition.Document).Update();

                Extensions.SetAttribute(occurrence, optic.SpecAttribute, optic.Spec, ValueTypeEnum.kStringType);
                SetMaterial(occurrence, optic.Glass);
                // The assembly must be updated to the new geometry before FitVertices positions
                // the occurrence.
                target.Update2(true);
                OpticalPlacement.FitVertices(target, occurrence);
                trans.End();
            }
            catch
            {
                trans.Abort();
                throw;
            }
        }

        /// <summary>
        /// The attribute is written first, so the glass name is recorded even when applying the
        /// material fails. That failure is only logged.
        /// </summary>
        static void SetMaterial(ComponentOccurrence occurrence, string glass)
        {
            Extensions.SetAttribute(occurrence, "FX64_Material", glass, ValueTypeEnum.kStringType);
            try
            {
                FX64_Utility.SetOccurrenceMaterial(occurrence, FX64_Utility.materialType.Glass);
            }
            catch (Exception exc)
            {
                FX64_Utility.LogException(exc);
            }
        }

        /// <summary>
        /// Builds the part in an invisible document from the default part template. SilentOperation
        /// is switched on only for the glass step and SaveAs. The finally block restores the
        /// caller's setting and closes the document without saving, whether or not an exception
        /// occurred.
        /// </summary>
        static void Create(Application app, string file, RevolvedOptic optic)
        {
            string template = app.FileManager.GetTemplateFile(
                DocumentTypeEnum.kPartDocumentObject, SystemOfMeasureEnum.kDefaultSystemOfMeasure,
                DraftingStandardEnum.kDefault_DraftingStandard);

            var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, template, false);

            bool silent = app.SilentOperation;
            try
            {
                Build(app, part.ComponentDefinition, optic);
                Describe(part, optic.Description);
                part.Update();

                app.SilentOperation = true;
                CatalogLensPart.Glass(app, part);

                part.SaveAs(file, false);
            }
            finally
            {
                app.SilentOperation = silent;
                part.Close(true);
            }
        }

        static void Build(Application app, PartComponentDefinition definition, RevolvedOptic optic)
        {
            // Sketches on the third origin work plane with updates deferred while
            // CatalogLensPart.Draw adds the segments. Deferral is turned off again even if drawing
            // throws.
            PlanarSketch sketch = definition.Sketches.Add(definition.WorkPlanes[3]);
            sketch.DeferUpdates = true;
            try
            {
                CatalogLensPart.Draw(app, sketch, optic.Segments);
            }
            finally
            {
                sketch.DeferUpdates = false;
            }

            // Revolves the closed profile a full turn about the first origin work axis, as a new
            // body.
            var revolve = definition.Features.RevolveFeatures.AddFull(
                sketch.Profiles.AddForSolid(),
                definition.WorkAxes[1],
                PartFeatureOperationEnum.kNewBodyOperation);
            revolve.Name = optic.FeatureName;

            ((PartDocument)definition.Document).Update();

            // The update above is needed so body 1 and its faces exist. A face is tagged only when
            // FaceName is set and returns a non-null name. An existing set is reused because
            // adding a second set with the same name would fail.
            foreach (Face face in definition.SurfaceBodies[1].Faces)
            {
                string name = optic.FaceName?.Invoke(face);
                if (name == null) continue;

                AttributeSets sets = face.AttributeSets;
                AttributeSet set = sets.NameIsUsed[AttributeSetName]
                    ? sets[AttributeSetName]
                    : sets.Add(AttributeSetName);

                set.Add("FX64_FaceName", ValueTypeEnum.kStringType, name);
            }
        }

        /// <summary>Beschreibung des Bauteils in die iProperties schreiben.</summary>
        static void Describe(PartDocument document, string description)
        {
            // Writes the Description iProperty in the Design Tracking set. An error is logged and
            // the part is kept.
            try
            {
                document.PropertySets["Design Tracking Properties"]["Description"].Value = description;
            }
            catch (Exception exc)
            {
                FX64_Utility.LogException(exc);
            }
        }
    }
}
