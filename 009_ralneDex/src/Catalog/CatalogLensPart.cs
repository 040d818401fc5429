/*
 * Builds Inventor files for a catalog lens and places them, grounded, into the active assembly
 * without any dialog. Insert first checks that every element has a buildable profile and a known
 * glass, then creates one part per element with Create and, for more than one element, joins them
 * in a subassembly with Group. Create revolves the profile that Draw sketches and tags the optical
 * faces with Name. After placement, Coat looks up the same faces again by their geometry through
 * IsSurface and assigns catalog coatings. Catalog values are in millimetres and Inventor geometry
 * is in centimetres, so lengths are divided or multiplied by 10 at each boundary.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ralneDex.Catalog
{
    /// <summary>Bauteildatei aus dem Katalog, Erzeugung und Einbettung ohne jeden Dialog.</summary>
    internal static class CatalogLensPart
    {
        // Typkennung der eingefügten Katalogteile.
        internal const string Type = "CatalogLens";
        internal const string ArticleAttribute = "FX64_CatalogLens";

        private const string AttributeSetName = "FX64_Optic_Attributes";
        private const string EntranceFace = "Back";
        private const string ExitFace = "Front";

        #region Einbetten

        internal static ComponentOccurrence Insert(CatalogLens lens, Matrix position,
            out List<string> remarks)
        {
            // Chooses the language of exception texts and of the remarks returned to the caller.
            bool german = FX64_Utility.Language == "Deutsch";
            remarks = new List<string>();

            Application app = FX64_Utility.InvApp;
            AssemblyDocument document = app.ActiveDocument as AssemblyDocument;
            // Without an active assembly, or with one that has never been saved, Insert throws
            // before any file is created.
            if (document == null)
                throw new InvalidOperationException(german ? "Keine Baugruppe aktiv." : Lang.Tr("No active assembly."));
            if (document.FullFileName == "")
                throw new InvalidOperationException(german ? "Bitte zuerst die Baugruppe speichern." : Lang.Tr("Please save the assembly first."));

            // Prüfung vor aller Arbeit: ein Glas, das nicht vorhanden ist,
            // darf keine halbe Linse und keine Unterbaugruppe zurücklassen.
            List<Body> bodies = new List<Body>();
            // Each element is checked separately: Element(i) gives a standalone lens, and its
            // profile and glass must both resolve, otherwise Insert throws.
            for (int i = 0; i < lens.ElementCount; i++)
            {
                Body body = new Body { Lens = lens.Element(i) };
                if (!LensProfile.TryBuild(body.Lens, out body.Profile, out string reason))
                    throw new ArgumentException(body.Lens.PartNumber + ": " + reason);
                body.Glass = FX64_Utility.GetGlassByName(body.Lens.Glass);
                if (body.Glass == null)
                    throw new InvalidOperationException((german ? "Glas nicht vorhanden: " : Lang.Tr("Glass not available: ")) + body.Lens.Glass);
                bodies.Add(body);
            }

            // The short manufacturer name and the part number form the file name, with every
            // character not allowed in file names replaced by '_'.
            string baseName = System.IO.Path.GetInvalidFileNameChars().Aggregate(
                ShortName(lens.Manufacturer) + " " + lens.PartNumber, (s, ch) => s.Replace(ch, '_')).Trim();
            // One element gives a part file; several give an assembly file that holds one part per
            // element.
            string extension = bodies.Count == 1 ? ".ipt" : ".iam";
            string file = "";
            // If no file name can be found, Insert throws; at this point no file has been written.
            if (!FX64_Utility.createCurrentOccurrenceName(Type + extension, baseName, ref file))
                throw new InvalidOperationException((german ? "Kein freier Dateiname für " : Lang.Tr("No free file name for ")) + baseName + ".");

            // Mehrere Elemente: die Unterbaugruppe trägt den Artikel,
            // darunter liegt je Element ein Bauteil.
            List<string> partFiles = bodies.Count == 1
                ? new List<string> { file }
                : bodies.Select((b, i) => Free(file, i + 1)).ToList();

            // Parts are saved before Group runs because the subassembly adds them from disk.
            // partFiles[i] matches bodies[i].
            for (int i = 0; i < bodies.Count; i++)
                Create(app, partFiles[i], bodies[i].Lens, bodies[i].Profile);

            // Mehrere Elemente: Unterbaugruppe aus den Einzelteilen.
            if (bodies.Count > 1)
                Group(app, file, partFiles, lens);

            // The occurrence is added from the saved file at the caller's position matrix.
            ComponentOccurrence occurrence = document.ComponentDefinition.Occurrences.Add(file, position);
            // Die Linse wird an ihrer Position fixiert.
            occurrence.Grounded = true;
            // Tags the occurrence with the catalog type and the lens Key.
            occurrence.SetAttribute("FX64_Type", Type, ValueTypeEnum.kStringType);
            occurrence.SetAttribute(ArticleAttribute, lens.Key, ValueTypeEnum.kStringType);

            // Die Bauteile, aus denen das Modell besteht.
            List<ComponentOccurrence> parts = bodies.Count == 1
                ? new List<ComponentOccurrence> { occurrence }
                : partFiles.Select(f => PartOf(occurrence, f)).ToList();

            // parts[i] and bodies[i] refer to the same element. The glass name is stored as an
            // attribute, and a failure to set the material is only logged.
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].SetAttribute("FX64_Material", bodies[i].Glass.Name, ValueTypeEnum.kStringType);
                try { FX64_Utility.SetOccurrenceMaterial(parts[i], FX64_Utility.materialType.Glass); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }

            // Coatings are applied last, to the placed parts; anything not applied is reported in
            // remarks, not thrown.
            Coat(parts, bodies, lens, remarks, german);

            document.Update2(true);
            return occurrence;
        }

        /// <summary>Kurzname des Herstellers, wie er im Dateinamen erscheint.</summary>
        internal static string ShortName(string manufacturer)
        {
            // Three manufacturer names map to abbreviations; any other name, including "", passes
            // through unchanged.
            switch (manufacturer)
            {
                case "Edmund Optics": return "EO";
                case "Thorlabs": return "TL";
                case "Befort Wetzlar": return "BW";
                default: return manufacturer;
            }
        }

        /// <summary>Dateiname je Element der Unterbaugruppe, der Artikelname bleibt der Unterbaugruppe vorbehalten.</summary>
        private static string Free(string assemblyFile, int number)
        {
            // The element file sits next to the subassembly file: its name plus a localized suffix
            // and the 1-based number.
            string baseName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(assemblyFile),
                System.IO.Path.GetFileNameWithoutExtension(assemblyFile) + FX64_Utility.T(" Glas", Lang.Tr(" glass")) + number);
            string file = baseName + ".ipt";
            // If that file already exists, "_2", "_3" and so on are appended until the name is
            // free on disk.
            for (int n = 2; System.IO.File.Exists(file); n++) file = baseName + "_" + n + ".ipt";
            return file;
        }

        /// <summary>Die Unterbaugruppe aus ihren Einzelteilen, die Linse als Ganzes.</summary>
        private static void Group(Application app, string file, List<string> partFiles, CatalogLens lens)
        {
            string template = app.FileManager.GetTemplateFile(DocumentTypeEnum.kAssemblyDocumentObject,
                SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard);
            // Opened invisibly; the finally block restores SilentOperation and closes the document
            // even when adding or saving fails.
            AssemblyDocument document = (AssemblyDocument)app.Documents.Add(
                DocumentTypeEnum.kAssemblyDocumentObject, template, false);
            bool silent = app.SilentOperation;
            try
            {
                app.SilentOperation = true;
                for (int i = 0; i < partFiles.Count; i++)
                {
                    Matrix at = app.TransientGeometry.CreateMatrix();
                    // Each element sits on the X axis at its ElementCenter converted to cm, e.g. 2
                    // mm → 0.2, so the elements touch in the subassembly.
                    at.SetTranslation(app.TransientGeometry.CreateVector(lens.ElementCenter(i) / 10, 0, 0), false);
                    document.ComponentDefinition.Occurrences.Add(partFiles[i], at).Grounded = true;
                }
                Describe(document.PropertySets, lens);
                document.Update2(true);
                document.SaveAs(file, false);
            }
            finally { app.SilentOperation = silent; document.Close(true); }
        }

        /// <summary>Das Bauteil einer Unterbaugruppe zu seiner Datei.</summary>
        private static ComponentOccurrence PartOf(ComponentOccurrence group, string partFile)
        {
            // Full file names are compared ignoring case; if no suboccurrence matches, Insert is
            // aborted with an exception.
            foreach (ComponentOccurrence occurrence in group.SubOccurrences)
                if (string.Equals(occurrence.Definition.Document.FullFileName, partFile, StringComparison.OrdinalIgnoreCase))
                    return occurrence;
            throw new InvalidOperationException(FX64_Utility.T("Bauteil nicht in der Unterbaugruppe gefunden: ", Lang.Tr("Part not found in the subassembly: ")) + partFile);
        }

        /// <summary>
        /// Je beschichteter Fläche der Einzelteil mit seiner Fläche,
        /// Beschichtung aus dem Katalog. Ist sie nicht installiert oder die
        /// Fläche nicht gefunden, bleibt die Linse unbeschichtet und das im
        /// Protokoll – nie wandert die Beschichtung auf eine andere Fläche.
        /// </summary>
        private static void Coat(List<ComponentOccurrence> parts, List<Body> bodies,
            CatalogLens lens, List<string> remarks, bool german)
        {
            // Only the outer surfaces get coatings: the entrance face of the first element and the
            // exit face of the last. Each face's vertex and radius come from its own element's
            // profile.
            int last = bodies.Count - 1;
            var sides = new List<(string coating, int element, double vertex, double radius, string label)> {
                (lens.Coating1, 0, bodies[0].Profile.Vertex1X, bodies[0].Lens.Radius1,
                    german ? "Eintrittsfläche" : Lang.Tr("entrance face")) };
            // A ball profile only has its entrance face listed here, and Create names no exit face
            // for it either.
            if (!bodies[last].Profile.IsBall)
                sides.Add((lens.Coating2, last, bodies[last].Profile.Vertex2X,
                    bodies[last].Lens.Radius2, german ? "Austrittsfläche" : Lang.Tr("exit face")));

            foreach (var side in sides)
            {
                // Sides without a coating name are skipped without a remark.
                if (side.coating == "") continue;
                // If the coating list is null or holds no such name, coat stays null and the side
                // is reported as not installed.
                OpticData.FX64_Coating coat = FX64_Utility.Coatings?.FirstOrDefault(c => c.CoatingName == side.coating);
                // Faces are compared after Native unwraps them, so the geometry matches the part's
                // own coordinates in which the profile values apply.
                FaceProxy found = parts[side.element].SurfaceBodies.OfType<SurfaceBody>()
                    .SelectMany(body => body.Faces.OfType<FaceProxy>())
                    .FirstOrDefault(f => IsSurface(Native(f), side.vertex, side.radius));

                // A missing coating is reported before a missing face; the coating is assigned
                // only when both are found.
                if (coat == null)
                    remarks.Add(german
                        ? $"Beschichtung „{side.coating}“ ist nicht installiert: {side.label} unbeschichtet."
                        : Lang.Trf($"Coating '{side.coating}' is not installed: {side.label} uncoated."));
                else if (found == null)
                    remarks.Add(german
                        ? $"{side.label} nicht gefunden: keine Beschichtung zugewiesen."
                        : Lang.Trf($"{side.label} not found: no coating assigned."));
                else
                    FX64_Utility.SetCoatingToFace(found, coat);
            }
        }

        /// <summary>Die Faceproxies geben ihre Fläche nicht preis; native Objekte tun es.</summary>
        private static Face Native(FaceProxy face)
        {
            object raw = face;
            // Repeats because a face inside a subassembly can be a proxy of a proxy.
            while (raw is FaceProxy proxy)
                raw = proxy.NativeObject;
            return (Face)raw;
        }

        /// <summary>
        /// Erkennt die Fläche an ihrer Geometrie: eine Kugel an Radius und
        /// Mittelpunkt, eine Ebene an ihrer Lage am Scheitel und ihrer einen Randkante.
        /// </summary>
        private static bool IsSurface(Face face, double vertex, double radius)
        {
            // The tolerance is 0.002 mm, growing with large radii, e.g. radius 5000 mm → 0.005 mm.
            // Inventor gives cm, hence the factor 10.
            double tolerance = Math.Max(0.002, Math.Abs(radius) * 1e-6);   // mm

            // A radius of 0 means a flat face. Otherwise the sphere centre must lie at vertex +
            // radius, e.g. vertex -3 and radius 20 give centre 17, so the sign of the radius fixes
            // the side.
            if (radius != 0)
                return face.Geometry is Sphere s
                    && Math.Abs(s.Radius * 10 - Math.Abs(radius)) < tolerance
                    && Math.Abs(s.CenterPoint.X * 10 - (vertex + radius)) < tolerance;

            // A plane at the vertex counts only with exactly one edge, so other flat faces at the
            // same X that have more edges are not taken.
            return face.Geometry is Plane p
                && Math.Abs(p.RootPoint.X * 10 - vertex) < tolerance
                && face.Edges.Count == 1;
        }

        /// <summary>IPT der Linse: Rotationskörper des Profils, je Fläche benannt.</summary>
        private static void Create(Application app, string file,
            CatalogLens lens, LensProfile profile)
        {
            string template = app.FileManager.GetTemplateFile(DocumentTypeEnum.kPartDocumentObject,
                SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard);
            PartDocument document = (PartDocument)app.Documents.Add(
                DocumentTypeEnum.kPartDocumentObject, template, false);

            bool silent = app.SilentOperation;
            try
            {
                PartComponentDefinition definition = document.ComponentDefinition;

                // WorkPlanes[3] is the XY plane and WorkAxes[1] the X axis in Inventor's origin,
                // so the profile is revolved fully about the optical X axis.
                PlanarSketch sketch = definition.Sketches.Add(definition.WorkPlanes[3], false);
                Draw(app, sketch, profile.Segments);

                definition.Features.RevolveFeatures.AddFull(sketch.Profiles.AddForSolid(true),
                    definition.WorkAxes[1],
                    PartFeatureOperationEnum.kNewBodyOperation).Name = FX64_Utility.T("Linse", Lang.Tr("Lens"));
                // The update builds the body before Name searches its faces.
                document.Update();

                // The entrance face gets EntranceFace as its name and the exit face ExitFace. A
                // face not found is only logged by Name.
                Name(definition, profile.Vertex1X, lens.Radius1, EntranceFace);
                if (!profile.IsBall) Name(definition, profile.Vertex2X, lens.Radius2, ExitFace);

                Describe(document.PropertySets, lens);
                // Silent operation is switched on only for taking the appearance and saving; the
                // finally block restores the previous setting.
                app.SilentOperation = true;
                Glass(app, document);
                document.SaveAs(file, false);
            }
            finally { app.SilentOperation = silent; document.Close(true); }
        }

        /// <summary>Das Profil als geschlossene Skizze auf der x–y-Ebene.</summary>
        internal static void Draw(Application app, PlanarSketch sketch,
            IEnumerable<ProfileSegment> segments)
        {
            Point2d Point(double x, double y) => sketch.ModelToSketchSpace(
                app.TransientGeometry.CreatePoint(x / 10, y / 10, 0));   // mm → cm

            SketchPoint first = null, previous = null;

            foreach (ProfileSegment s in segments)
            {
                Point2d from = Point(s.X0, s.Y0), to = Point(s.X1, s.Y1);
                // The first segment starts at a free point; every later one starts on the previous
                // segment's end point, so the chain is connected.
                object start = previous != null ? (object)previous : from;
                if (s.IsArc)
                {
                    SketchArc a = sketch.SketchArcs.AddByThreePoints(start, Point(s.Xm, s.Ym), to);
                    // Der Bogen kann seine Endpunkte vertauscht haben; der dem
                    // Ziel nähere ist der Anschluss für das nächste Segment.
                    bool reverse = a.EndSketchPoint.Geometry.DistanceTo(to)
                                 <= a.StartSketchPoint.Geometry.DistanceTo(to);
                    if (first == null) first = reverse ? a.StartSketchPoint : a.EndSketchPoint;
                    previous = reverse ? a.EndSketchPoint : a.StartSketchPoint;
                }
                else
                {
                    SketchLine l = sketch.SketchLines.AddByTwoPoints(start, to);
                    // The first segment's start point is kept so the closing line can return to
                    // it.
                    if (first == null) first = l.StartSketchPoint;
                    previous = l.EndSketchPoint;
                }
            }

            // Die Schleife schließen, eine offene Schleife ergibt kein Profil.
            sketch.SketchLines.AddByTwoPoints(previous, first);
        }

        /// <summary>Benennt die Fläche über ein Attribut; erkannt wird sie an ihrer Geometrie.</summary>
        private static void Name(PartComponentDefinition definition,
            double vertex, double radius, string name)
        {
            // SurfaceBodies is 1-based; the revolve created a single new body, found at index 1.
            Face face = definition.SurfaceBodies[1].Faces.OfType<Face>()
                .FirstOrDefault(f => IsSurface(f, vertex, radius));
            // A face not found is logged and left without a name; Coat finds faces by geometry and
            // does not read this attribute.
            if (face == null)
            {
                FX64_Utility.Log("Lens catalogue: face '" + name + "' not found");
                return;
            }

            (face.AttributeSets.get_NameIsUsed(AttributeSetName)
                ? face.AttributeSets[AttributeSetName]
                : face.AttributeSets.Add(AttributeSetName, false))
                .Add("FX64_FaceName", ValueTypeEnum.kStringType, name);
        }

        /// <summary>
        /// Writes the part number, the manufacturer followed by the description, and the vendor
        /// into the design tracking properties of a part or subassembly; any failure is logged, not
        /// thrown.
        /// </summary>
        private static void Describe(PropertySets sets, CatalogLens lens)
        {
            try
            {
                PropertySet design = sets["Design Tracking Properties"];
                design["Part Number"].Value = lens.PartNumber;
                design["Description"].Value = lens.Manufacturer + " " + lens.Description;
                design["Vendor"].Value = lens.Manufacturer;
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
        }

        /// <summary>
        /// Übernimmt das Erscheinungsbild der Vorlage „bikonvex.ipt“,
        /// sofern sie vorhanden ist.
        /// </summary>
        internal static void Glass(Application app, PartDocument document)
        {
            Document reference = null;
            bool alreadyOpen = false;
            try
            {
                // Without the template file nothing is copied and the part keeps its default
                // appearance.
                string path = System.IO.Path.Combine(FX64_Utility.TemplateFolder, "bikonvex.ipt");
                if (!System.IO.File.Exists(path)) return;

                // Recorded first so that the finally block closes the template only when this
                // method opened it, and never a document that was already open.
                alreadyOpen = app.Documents.OfType<Document>().Any(d =>
                    string.Equals(d.FullFileName, path, StringComparison.OrdinalIgnoreCase));
                reference = app.Documents.Open(path, false);
                // Errors while copying the appearance are logged only, so saving the part goes on.
                document.ActiveAppearance = ((PartDocument)reference).ActiveAppearance.CopyTo(document);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
            finally { if (reference != null && !alreadyOpen) reference.Close(true); }
        }
        #endregion Einbetten

        /// <summary>
        /// Working data for one element during Insert: its standalone lens, its profile and its
        /// resolved glass, all filled in by the first check loop.
        /// </summary>
        private sealed class Body
        {
            internal CatalogLens Lens;
            internal LensProfile Profile;
            internal OpticData.Glass Glass;
        }
    }
}
