/*
 * Builds and edits the Inventor part for an iris diaphragm and places it in the active assembly.
 * Insert validates the spec, picks a free file name, lets Create write a new part file and then
 * adds that file as a grounded occurrence tagged with type and article attributes. Read and Update
 * later work on the occurrence's part through its user parameters. Sizes enter and leave this
 * class in millimetres, while the parameters hold Inventor's centimetre database units, hence the
 * factor 10 in Add, Get and Set. Sketch dimensions carry expressions over those parameters, so
 * changing a parameter and updating the document reshapes the housing, blades and post.
 */
using Inventor;
using System;
using System.Linq;

namespace ralneDex.Accessories
{
    internal static class IrisPart
    {
        internal const string Type = "Iris";
        private const string ArticleAttribute = "FX64_Accessory";
        /// <summary>
        /// The post is found again by this name, so it stays untranslated while the housing and
        /// blade feature names follow the language.
        /// </summary>
        private const string PostFeature = "Pfosten";
        private const double BoreClearance = 0.5;

        /// <summary>
        /// Position is a transform in centimetres. Every character that is invalid in file names
        /// becomes an underscore, so "a:b" becomes "a_b", and an empty result falls back to "Iris".
        /// Create must write the file before Occurrences.Add can place it.
        /// </summary>
        internal static ComponentOccurrence Insert(IrisSpec spec, double aperture, double postHeight, string name, Matrix position)
        {
            var app = FX64_Utility.InvApp;
            if (app.ActiveDocument is not AssemblyDocument assembly)
                throw new InvalidOperationException(FX64_Utility.T("Keine Baugruppe aktiv.", Lang.Tr("No active assembly.")));
            if (assembly.FullFileName == "")
                throw new InvalidOperationException(FX64_Utility.T("Bitte zuerst die Baugruppe speichern.", Lang.Tr("Please save the assembly first.")));
            if (spec.Check(aperture, postHeight, FX64_Utility.Language == "Deutsch") is { } message)
                throw new ArgumentException(message);
            var full = "";
            var clean = string.Join("_", name.Split(System.IO.Path.GetInvalidFileNameChars())).Trim();
            if (clean == "") clean = Type;
            if (!FX64_Utility.createCurrentOccurrenceName("Iris.ipt", clean, ref full))
                throw new InvalidOperationException(FX64_Utility.T("Kein freier Dateiname für ", Lang.Tr("No free file name for ")) + clean + ".");
            Create(app, full, spec, aperture, postHeight);
            var occurrence = assembly.ComponentDefinition.Occurrences.Add(full, position);
            occurrence.Grounded = true;
            occurrence.SetAttribute("FX64_Type", Type, ValueTypeEnum.kStringType);
            occurrence.SetAttribute(ArticleAttribute, spec.Article, ValueTypeEnum.kStringType);
            assembly.Update2(true);
            return occurrence;
        }

        /// <summary>
        /// Sizes come from the part's parameters, not from the catalog; the catalog only supplies
        /// manufacturer and source when the stored article is known. A missing attribute gives an
        /// empty article. The post height reads as 0 when the post feature is absent or suppressed,
        /// matching the rule in Check that 0 means no post.
        /// </summary>
        internal static IrisSpec Read(ComponentOccurrence occurrence, out double aperture, out double postHeight)
        {
            var definition = (PartComponentDefinition)occurrence.Definition;
            var article = occurrence.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes") &&
                occurrence.AttributeSets["FX64_Optic_Attributes"].get_NameIsUsed(ArticleAttribute)
                ? Convert.ToString(occurrence.AttributeSets["FX64_Optic_Attributes"][ArticleAttribute].Value) : "";
            var catalog = IrisCatalog.Find(article);
            var spec = new IrisSpec
            {
                Article = article,
                Manufacturer = catalog?.Manufacturer ?? "",
                Source = catalog?.Source ?? "",
                MinAperture = Get(definition, "aperture_min"),
                MaxAperture = Get(definition, "aperture_max"),
                OuterDiameter = Get(definition, "outer_diameter"),
                Thickness = Get(definition, "housing_thickness")
            };
            aperture = Get(definition, "aperture");
            postHeight = HasPost(definition, out var post) && !post.Suppressed ? Get(definition, "post_height") : 0;
            return spec;
        }

        /// <summary>
        /// A post that should go is suppressed before any parameter changes. The new sizes are then
        /// applied and rebuilt, and only afterwards is a post added or unsuppressed. By then
        /// post_height already holds the new value, which AddPost's plane and extent refer to. When
        /// postHeight is 0, post_height keeps its old value.
        /// </summary>
        internal static void Update(ComponentOccurrence occurrence, IrisSpec spec, double aperture, double postHeight)
        {
            if (spec.Check(aperture, postHeight, FX64_Utility.Language == "Deutsch") is { } message)
                throw new ArgumentException(message);
            var app = FX64_Utility.InvApp;
            var definition = (PartComponentDefinition)occurrence.Definition;
            var document = (PartDocument)definition.Document;
            var hasPost = HasPost(definition, out var post);
            if (hasPost && postHeight == 0 && !post.Suppressed)
                post.Suppressed = true;
            Set(definition, "aperture_min", spec.MinAperture);
            Set(definition, "aperture_max", spec.MaxAperture);
            Set(definition, "outer_diameter", spec.OuterDiameter);
            Set(definition, "housing_thickness", spec.Thickness);
            // A zero aperture, allowed where the minimum is 0, is stored as 0.01 mm so the blade
            // ring keeps a nonzero inner circle.
            Set(definition, "aperture", Math.Max(aperture, 0.01));
            if (postHeight != 0)
                Set(definition, "post_height", postHeight);
            document.Update();
            if (postHeight != 0)
            {
                if (!hasPost)
                    AddPost(app, definition);
                else if (post.Suppressed)
                    post.Suppressed = false;
                document.Update();
            }
            occurrence.SetAttribute(ArticleAttribute, spec.Article, ValueTypeEnum.kStringType);
            ((AssemblyDocument)app.ActiveDocument).Update2(true);
        }

        /// <summary>
        /// Creates an invisible part from the default template and defines every user parameter
        /// before any sketch, so dimension expressions can refer to them. SilentOperation is on
        /// only around SaveAs and is restored in finally. The document is closed without saving
        /// even when a step fails.
        /// </summary>
        private static void Create(Application app, string file, IrisSpec spec, double aperture, double postHeight)
        {
            var template = app.FileManager.GetTemplateFile(DocumentTypeEnum.kPartDocumentObject,
                SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard);
            var document = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, template, false);
            var silent = app.SilentOperation;
            try
            {
                var definition = document.ComponentDefinition;
                Add(definition, "aperture", Math.Max(aperture, 0.01));
                Add(definition, "aperture_min", spec.MinAperture);
                Add(definition, "aperture_max", spec.MaxAperture);
                Add(definition, "outer_diameter", spec.OuterDiameter);
                Add(definition, "housing_thickness", spec.Thickness);
                Add(definition, "blade_thickness", IrisSpec.BladeThickness);
                // Without a post the parameter still gets a default of the outer radius plus 20
                // mm, so a post that Update adds later has a value to use.
                Add(definition, "post_height", postHeight != 0 ? postHeight : spec.OuterDiameter / 2 + 20);
                Add(definition, "post_diameter", IrisSpec.PostDiameter);
                Add(definition, "post_gap", IrisSpec.PostGap);
                Add(definition, "bore_clearance", BoreClearance);
                // For ID25 the housing runs from 43.69 mm down to a 25.5 mm bore and is 6.604 mm
                // wide. The blade ring is joined inside it, from the bore down to the aperture,
                // 0.2 mm wide.
                Ring(app, definition, "outer_diameter", spec.OuterDiameter, "aperture_max + bore_clearance", spec.MaxAperture + BoreClearance,
                    "housing_thickness", PartFeatureOperationEnum.kNewBodyOperation, FX64_Utility.T("Gehaeuse", Lang.Tr("Housing")));
                Ring(app, definition, "aperture_max + bore_clearance", spec.MaxAperture + BoreClearance, "aperture",
                    Math.Max(aperture, 0.01), "blade_thickness", PartFeatureOperationEnum.kJoinOperation, FX64_Utility.T("Blende", Lang.Tr("Blades")));
                if (postHeight != 0) AddPost(app, definition);
                Darken(app, document);
                document.Update();
                app.SilentOperation = true;
                document.SaveAs(file, false);
            }
            finally
            {
                app.SilentOperation = silent;
                document.Close(true);
            }
        }

        /// <summary>
        /// Extrudes the annulus between two concentric circles symmetrically about the first origin
        /// work plane. The expressions make both diameters follow the parameters; the numeric
        /// values only set the first drawn size.
        /// </summary>
        private static void Ring(Application app, PartComponentDefinition definition, string outer, double outerValue,
            string inner, double innerValue, string width, PartFeatureOperationEnum operation, string name)
        {
            var sketch = definition.Sketches.Add(definition.WorkPlanes[1]);
            Circle(app, sketch, outer, outerValue);
            Circle(app, sketch, inner, innerValue);
            var extrude = definition.Features.ExtrudeFeatures.CreateExtrudeDefinition(
                sketch.Profiles.AddForSolid(), operation);
            extrude.SetDistanceExtent(width, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
            definition.Features.ExtrudeFeatures.Add(extrude).Name = name;
        }

        private static void AddPost(Application app, PartComponentDefinition definition)
        {
            // The sketch plane lies post_height from origin plane 3, at the post's foot. The
            // extrude length is the post height minus the outer radius minus post_gap, so 70 mm
            // with an outer diameter of 43.69 mm gives 48.145 mm. The minimum post height in Check
            // keeps this length at 0.99 mm or more.
            var plane = definition.WorkPlanes.AddByPlaneAndOffset(definition.WorkPlanes[3], "-post_height");
            plane.Visible = false;
            var sketch = definition.Sketches.Add(plane);
            Circle(app, sketch, "post_diameter", IrisSpec.PostDiameter);
            var extrude = definition.Features.ExtrudeFeatures.CreateExtrudeDefinition(
                sketch.Profiles.AddForSolid(), PartFeatureOperationEnum.kNewBodyOperation);
            extrude.SetDistanceExtent("post_height - outer_diameter / 2 - post_gap", PartFeatureExtentDirectionEnum.kPositiveExtentDirection);
            definition.Features.ExtrudeFeatures.Add(extrude).Name = PostFeature;
        }

        /// <summary>
        /// Value is a diameter in millimetres, so value / 20 is the radius in centimetres. The
        /// centre is grounded at the sketch origin, and value / 15 only places the dimension text.
        /// </summary>
        private static void Circle(Application app, PlanarSketch sketch, string expression, double value)
        {
            var geometry = app.TransientGeometry;
            var circle = sketch.SketchCircles.AddByCenterRadius(geometry.CreatePoint2d(0, 0), value / 20);
            sketch.GeometricConstraints.AddGround((SketchEntity)circle.CenterSketchPoint);
            sketch.DimensionConstraints.AddDiameter((SketchEntity)circle,
                geometry.CreatePoint2d(value / 15, value / 15), false).Parameter.Expression = expression;
        }

        /// <summary>
        /// Copies into the part the first appearance named Schwarz or Black found in any library.
        /// Errors are logged and swallowed, so a missing appearance never stops part creation.
        /// </summary>
        private static void Darken(Application app, PartDocument document)
        {
            try
            {
                foreach (var object_ in app.AssetLibraries)
                    foreach (Asset asset in ((AssetLibrary)object_).AppearanceAssets)
                        if (asset.DisplayName == "Schwarz" || asset.DisplayName == "Black")
                        {
                            document.ActiveAppearance = asset.CopyTo(document);
                            return;
                        }
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
        }

        private static bool HasPost(PartComponentDefinition definition, out ExtrudeFeature post)
        {
            post = definition.Features.ExtrudeFeatures.OfType<ExtrudeFeature>().FirstOrDefault(f => f.Name == PostFeature);
            return post != null;
        }

        private static void Add(PartComponentDefinition definition, string name, double millimeters)
            => definition.Parameters.UserParameters.AddByValue(name, millimeters / 10, "mm");

        /// <summary>
        /// Rounding after scaling removes floating noise: 2.54 cm times 10 gives
        /// 25.400000000000002, which is returned as 25.4.
        /// </summary>
        private static double Get(PartComponentDefinition definition, string name)
            => Math.Round(Convert.ToDouble(definition.Parameters.UserParameters[name].Value) * 10, 6);

        private static void Set(PartComponentDefinition definition, string name, double millimeters)
            => definition.Parameters.UserParameters[name].Value = millimeters / 10;
    }
}
