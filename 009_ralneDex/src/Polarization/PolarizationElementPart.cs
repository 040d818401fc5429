/*
 * Builds a cylindrical disc part for an ideal polarization element, places it in the active, saved
 * assembly and tags it so the element can be found again. Insert checks its inputs and derives a
 * file name from the given name or from DefaultName. It then lets Create build and save the part
 * file, and adds and grounds the occurrence. Last, it marks the occurrence with a type attribute
 * and writes the element onto the planar face at X = 0, which ActiveFace later finds again by that
 * stored element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Inventor;
using ILP = ralneDex.Properties.Settings;

namespace ralneDex.Polarization
{
    /// <summary>Creates and reads the parts that carry a polarization element.</summary>
    internal static class PolarizationElementPart
    {
        /// <summary>
        /// Written to the occurrence's FX64_Type attribute; the form compares an occurrence's type
        /// with this value to open it in face mode.
        /// </summary>
        internal const string Type = "PolarizationElement";
        /// <summary>Inserts a polarization element part and returns its occurrence</summary>
        /// <param name="element">Type, angle and retardance</param>
        /// <param name="diameter">Diameter [mm]</param>
        /// <param name="thickness">Thickness [mm]</param>
        /// <param name="name">Part name, evtl. a default derived from the element</param>
        /// <param name="position">Position in centimeters</param>
        internal static ComponentOccurrence Insert(Classes.FX64_Polarization.Element element, double diameter, double thickness, string name, Matrix position)
        {
            // German messages are written inline; every other language goes through Lang.Tr.
            bool german = FX64_Utility.Language == "Deutsch";
            var app = FX64_Utility.InvApp;
            var document = app.ActiveDocument as AssemblyDocument;
            if (document == null) throw new InvalidOperationException(german ? "Keine Baugruppe aktiv." : Lang.Tr("No active assembly."));
            // All checks run before Create, so a rejected call leaves no part file behind.
            if (document.FullFileName == "") throw new InvalidOperationException(german ? "Bitte zuerst die Baugruppe speichern." : Lang.Tr("Please save the assembly first."));
            // Written as negated comparisons so NaN also fails, since any comparison with NaN is
            // false.
            if (!(diameter >= 0.1) || !(thickness >= 0.01))
                throw new ArgumentException(german ? "Durchmesser ab 0,1 mm und Dicke ab 0,01 mm angeben." : Lang.Tr("Enter a diameter from 0.1 mm and a thickness from 0.01 mm."));
            // The element type must be listed in FX64_Polarization.Elements; the form indexes that
            // same array.
            if (Array.IndexOf(Classes.FX64_Polarization.Elements, element.Type) < 0) throw new ArgumentException(FX64_Utility.T("Unbekanntes Polarisationsbauteil: ", Lang.Tr("Unknown polarisation element: ")) + element.Type);

            // Characters not allowed in file names split the name and are joined back with
            // underscores, so "a/b " becomes "a_b"; a null name becomes empty and falls back to
            // DefaultName.
            string basename = string.Join("_", (name ?? "").Split(System.IO.Path.GetInvalidFileNameChars())).Trim();
            if (basename == "") basename = DefaultName(element, german);
            string file = "";
            // createCurrentOccurrenceName fills file through ref; on false the call throws before
            // any document is created.
            if (!FX64_Utility.createCurrentOccurrenceName("PolarizationElement.ipt", basename, ref file)) throw new InvalidOperationException((german ? "Kein freier Dateiname für " : Lang.Tr("No free file name for ")) + basename + ".");
            Create(app, file, diameter, thickness);

            // The caller's matrix carries the translation in centimeters, the Inventor database
            // unit.
            var occurrence = document.ComponentDefinition.Occurrences.Add(file, position);
            occurrence.Grounded = true;
            occurrence.SetAttribute("FX64_Type", Type, ValueTypeEnum.kStringType);
            occurrence.SetAttribute("FX64_Material", "Air", ValueTypeEnum.kStringType);

            // Only the front face gets the element, so ActiveFace finds this face later. Face
            // scales PointOnFace.X by ten before comparing, so x is matched in the unit of
            // thickness: a thickness of 1 matches the face at X = 0.1.
            var front = Face(occurrence, 0);            // The part is cylindrical with both faces normal to X
            var back = Face(occurrence, thickness);
            Classes.FX64_Polarization.WriteElement(front, element);
            back.SetAttribute("Coating", "R: 0 T: 100 A: 0", ValueTypeEnum.kStringType);
            // Rebuilds the assembly so the new occurrence and its attributes are current before it
            // is returned.
            document.Update2(true);
            return occurrence;
        }
        /// <summary>A default name for the part derived from its element</summary>
        internal static string DefaultName(Classes.FX64_Polarization.Element element, bool german)
        {
            // Type is checked first, so a polarizer or splitter never gets a Lambda name.
            if (element.Type == "Polarizer") return german ? "Polarisator" : Lang.Tr("Polariser");
            if (element.Type == "Splitter") return german ? "Polteiler" : Lang.Tr("Polarising splitter");
            // Any other type with a retardance within 0.000001 of 90 is named Lambda-4, for
            // example a retarder at 90.
            if (Math.Abs(element.Retardance - 90) < 0.000001) return "Lambda-4";
            if (Math.Abs(element.Retardance - 180) < 0.000001) return "Lambda-2";
            return german ? "Verzoegerungsplatte" : Lang.Tr("Retarder");
        }
        /// <summary>The face carrying the polarization element of the occurrence, a null reference if there is none</summary>
        internal static FaceProxy ActiveFace(ComponentOccurrence occurrence)
            => Faces(occurrence).FirstOrDefault(f => Classes.FX64_Polarization.ReadElement(f) != null);
        /// <summary>The faces of the occurrence's bodies</summary>
        private static IEnumerable<FaceProxy> Faces(ComponentOccurrence occurrence)
            => occurrence.SurfaceBodies.OfType<SurfaceBody>().SelectMany(body => body.Faces.OfType<FaceProxy>());
        /// <summary>The face of the part at the given X position in centimeters</summary>
        private static FaceProxy Face(ComponentOccurrence occurrence, double x)
            => Faces(occurrence).First(proxy => { var face = proxy.NativeObject; return face.Geometry is Plane && Math.Abs(face.PointOnFace.X * 10 - x) < 0.0001; });
        /// <summary>Creates the part file with a cylinder of the dimensions in millimeters</summary>
        private static void Create(Application app, string file, double diameter, double thickness)
        {
            // Default part template for the default system of measure and drafting standard.
            string template = app.FileManager.GetTemplateFile(DocumentTypeEnum.kPartDocumentObject, SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard, System.Type.Missing);
            // The false argument creates the part without a visible window.
            var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, template, false);
            // Kept so the finally block restores the user's setting, whether SaveAs succeeds or
            // throws.
            bool silent = app.SilentOperation;
            try
            {
                var component = part.ComponentDefinition;
                // Values are given in centimeters and shown in millimeters, so 25 mm is stored as
                // 2.5.
                component.Parameters.UserParameters.AddByValue("diameter", diameter / 10, "mm");
                component.Parameters.UserParameters.AddByValue("thickness", thickness / 10, "mm");
                // The disc is sketched on the first work plane and extruded along its normal; Face
                // relies on both end faces being normal to X.
                var sketch = component.Sketches.Add(component.WorkPlanes[1], false);
                var geometry = app.TransientGeometry;
                // Radius is diameter / 20 cm, so a 25 mm disc gets a radius of 1.25 cm.
                var circle = sketch.SketchCircles.AddByCenterRadius(sketch.ModelToSketchSpace(geometry.CreatePoint(0, 0, 0)), diameter / 20);
                // Grounding the center keeps the disc on the origin when the parameter changes.
                sketch.GeometricConstraints.AddGround((SketchEntity)circle.CenterSketchPoint);
                // The expression ties the dimension to the diameter user parameter; the text
                // position only places the label.
                sketch.DimensionConstraints.AddDiameter((SketchEntity)circle, geometry.CreatePoint2d(diameter / 15, diameter / 15), false).Parameter.Expression = "diameter";
                var extrude = component.Features.ExtrudeFeatures.CreateExtrudeDefinition(sketch.Profiles.AddForSolid(), PartFeatureOperationEnum.kNewBodyOperation);
                // Extruding in the positive direction puts the faces at X = 0 and X = thickness,
                // which is where Insert looks for them.
                extrude.SetDistanceExtent("thickness", PartFeatureExtentDirectionEnum.kPositiveExtentDirection);
                component.Features.ExtrudeFeatures.Add(extrude).Name = FX64_Utility.T("Scheibe", Lang.Tr("Disc"));
                // The part is rebuilt before CatalogLensPart.Glass runs and before it is saved.
                part.Update();
                Catalog.CatalogLensPart.Glass(app, part);
                // Suppresses dialogs during SaveAs only.
                app.SilentOperation = true;
                part.SaveAs(file, false);
            }
            finally
            { app.SilentOperation = silent; part.Close(true); }
        }
    }
}
