/*
 * Fills the settings panel of the content-center form from an Inventor component occurrence, so
 * the user sees the dimensions stored in a placed optical part or light source.
 * GetOccurrenceParameter branches on the kind string in _occType. When Occurrence exists, it takes
 * the display name from the definition document's file name and copies named model or user
 * parameters into the matching fields of currentControl. Before writing, it sets bSettingValues on
 * the panel through FX64_IControlParameters so the panel's own change handling is held off while
 * the values arrive, and clears it afterwards. The method needs currentControl to already be the
 * panel class that matches _occType, because each branch casts it to one concrete panel type.
 */
using ralneDex.FX64_Controls;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using System.Windows;
using ZedGraph;
using System.Numerics;
using System.Xml.Linq;
using Path = System.IO.Path;

namespace ralneDex.Controls
{
    public partial class frmContentCenter : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Reads three pieces of form state: _occType, Occurrence and currentControl. It changes
        /// txtName, the panel's fields and its bSettingValues flag, and some branches hand the
        /// occurrence itself to the panel. It returns nothing and reports failures only through
        /// FX64_Utility.LogException.
        /// </summary>
        private void GetOccurrenceParameter()
        {
            // Any exception in the loading below is logged here and the panel takes edits again.
            // Examples are a parameter name the document does not define, a value that is not a
            // boxed double, or a panel of the wrong type. Loading stops at the failing field.
            // Fields set before it show the document's values, and later fields keep their
            // previous values.
            try
            {
                //Disable changes in all child control parameter until all the parameters from the native document have been loaded
                (currentControl as FX64_IControlParameters).bSettingValues = true;

                // The match on _occType is exact and case-sensitive, so "prism" would not reach
                // the "Prism" branch. A value with no matching case falls through the switch
                // without touching txtName or any field, and the flag is then cleared below.
                switch (_occType)
                {
                    // Every branch follows one pattern. With no occurrence it shows a placeholder
                    // name and returns at once without reading any parameter. Otherwise it sets
                    // the name from the document and then loads the values for that kind.
                    case "LS_DetectorPlanar":
                        // A null Occurrence changes only txtName; every panel field keeps whatever
                        // value it held before this call.
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Detector";
                            return;
                        }
                        else
                        {
                            // The displayed name is the definition document's full file name with
                            // the folder and the last extension removed. For example,
                            // "Detector_A.ipt" gives "Detector_A" and "lens.v2.ipt" gives
                            // "lens.v2". The cast to PartDocument yields null for any other
                            // document type, which ends loading with an exception before any field
                            // is set.
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            // The detector's values are looked up in ModelParameters by exact
                            // lowercase name. Renaming "width" or "height" in the part therefore
                            // requires the same change here. Both values go into the panel as
                            // stored, with no unit conversion.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_DetectorPlanar).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_DetectorPlanar).txtHeight.Value = (double)oDef.Parameters.ModelParameters["height"].Value;
                        }
                        break;

                    // The round light-source template reads "distance" and then "diameter" from
                    // ModelParameters into the fields of the same names.
                    case "LS_Template_round":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New circular LightSource";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_LightSourceTemplate_Round).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_LightSourceTemplate_Round).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;

                    // The rectangular light-source template reads three model parameters, "depth",
                    // "height" and "width", in that order, into FX64_LightSourceTemplate_Rect.
                    case "LS_Template_rect":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New circular LightSource";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_LightSourceTemplate_Rect).txtDepth.Value = (double)oDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_LightSourceTemplate_Rect).txtHeight.Value = (double)oDef.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_LightSourceTemplate_Rect).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;

                    // The X-Cube branch differs from all the others: its occurrence is expected to
                    // be defined by an assembly. The document is cast to AssemblyDocument, and the
                    // values come from the assembly's UserParameters rather than ModelParameters.
                    case "XCube":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New X-Cube";
                            return;
                        }
                        else
                        {
                            // A part-based occurrence in this branch makes the AssemblyDocument
                            // cast yield null, so the name lookup throws before any X-Cube field
                            // is filled.
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as AssemblyDocument).FullFileName);
                            // "edgelength" and "height" must exist as user parameters of the
                            // assembly. A model parameter with the same name is not found through
                            // UserParameters.
                            AssemblyComponentDefinition oDef = (Occurrence.Definition as AssemblyComponentDefinition);
                            (currentControl as FX64_XCube).txtEdgeLength.Value = (double)oDef.Parameters.UserParameters["edgelength"].Value;
                            (currentControl as FX64_XCube).txtHeight.Value = (double)oDef.Parameters.UserParameters["height"].Value;
                        }
                        break;

                    // The asphere branches read from UserParameters with capitalized names such as
                    // "Aperture", "BFL" and "RefractiveIndex", and these must match the part's
                    // user parameters exactly. Their panel fields are numeric controls named
                    // num..., not txt....
                    case "Asphere_simple_convex":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New simple convex asphere lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            // The simple convex asphere loads three values: aperture, BFL and
                            // refractive index.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);

                            (currentControl as FX64_AsphericConvex).numAperture.Value = (double)oDef.Parameters.UserParameters["Aperture"].Value;
                            (currentControl as FX64_AsphericConvex).numBFL.Value = (double)oDef.Parameters.UserParameters["BFL"].Value;
                            (currentControl as FX64_AsphericConvex).numRefInd.Value = (double)oDef.Parameters.UserParameters["RefractiveIndex"].Value;
                        }
                        break;

                    // The biconvex asphere reads the same three values as the convex one, plus
                    // "FFL" and "Cylinder", for five in all, in that order.
                    case "Asphere_simple_biconvex":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New simple biconvex asphere lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            // The panel is cast to FX64_AsphericBiconvex on every line, so a
                            // convex asphere panel left in currentControl would fail on the first
                            // assignment.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);

                            (currentControl as FX64_AsphericBiconvex).numAperture.Value = (double)oDef.Parameters.UserParameters["Aperture"].Value;
                            (currentControl as FX64_AsphericBiconvex).numBFL.Value = (double)oDef.Parameters.UserParameters["BFL"].Value;
                            (currentControl as FX64_AsphericBiconvex).numRefInd.Value = (double)oDef.Parameters.UserParameters["RefractiveIndex"].Value;
                            (currentControl as FX64_AsphericBiconvex).numFFL.Value = (double)oDef.Parameters.UserParameters["FFL"].Value;
                            (currentControl as FX64_AsphericBiconvex).numCylinder.Value = (double)oDef.Parameters.UserParameters["Cylinder"].Value;
                        }
                        break;

                    // The complex asphere maps "ConicConstant" to numKappa and "R0" to numR0. The
                    // coefficients "a1" to "a8" map one to one onto numA1 to numA8, in ascending
                    // order.
                    case "Asphere_complex":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New complex asphere lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            // Aperture, conic constant and R0 are read before the eight
                            // coefficients, all from UserParameters and all copied unchanged.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_ComplexAspheric).numAperture.Value = (double)oDef.Parameters.UserParameters["Aperture"].Value;
                            (currentControl as FX64_ComplexAspheric).numKappa.Value = (double)oDef.Parameters.UserParameters["ConicConstant"].Value;
                            (currentControl as FX64_ComplexAspheric).numR0.Value = (double)oDef.Parameters.UserParameters["R0"].Value;

                            (currentControl as FX64_ComplexAspheric).numA1.Value = (double)oDef.Parameters.UserParameters["a1"].Value;
                            (currentControl as FX64_ComplexAspheric).numA2.Value = (double)oDef.Parameters.UserParameters["a2"].Value;
                            (currentControl as FX64_ComplexAspheric).numA3.Value = (double)oDef.Parameters.UserParameters["a3"].Value;
                            (currentControl as FX64_ComplexAspheric).numA4.Value = (double)oDef.Parameters.UserParameters["a4"].Value;
                            (currentControl as FX64_ComplexAspheric).numA5.Value = (double)oDef.Parameters.UserParameters["a5"].Value;
                            (currentControl as FX64_ComplexAspheric).numA6.Value = (double)oDef.Parameters.UserParameters["a6"].Value;
                            (currentControl as FX64_ComplexAspheric).numA7.Value = (double)oDef.Parameters.UserParameters["a7"].Value;
                            (currentControl as FX64_ComplexAspheric).numA8.Value = (double)oDef.Parameters.UserParameters["a8"].Value;
                        }
                        break;

                    // The spherical lens branches share parameter names. Biconcave, biconvex and
                    // meniscus read two radii ("radius1", "radius2"), convex and concave read only
                    // "radius1", and all five read "distance" and "diameter" from ModelParameters.
                    case "Biconcave":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New biconcave lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            // Radii, distance and diameter are copied exactly as stored in the
                            // part, in the order radius1, radius2, distance, diameter.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_BiconcaveLens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_BiconcaveLens).txtRadius2.Value = (double)oDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_BiconcaveLens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_BiconcaveLens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;

                    // Biconvex fills the same four fields as biconcave but casts the panel to
                    // FX64_BiconvexLens. Each lens kind therefore needs its own panel type in
                    // currentControl.
                    case "Biconvex":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New biconvex lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_BiconvexLens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_BiconvexLens).txtRadius2.Value = (double)oDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_BiconvexLens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_BiconvexLens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;

                    // Convex reads only "radius1", with no "radius2" lookup, followed by distance
                    // and diameter.
                    case "Convex":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Convex lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_ConvexLens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_ConvexLens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_ConvexLens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;

                    // Concave reads the same three model parameters as convex, into
                    // FX64_ConcaveLens.
                    case "Concave":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Concave lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_ConcaveLens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_ConcaveLens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_ConcaveLens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;

                    // Meniscus reads the same four model parameters as the biconcave and biconvex
                    // branches, into FX64_MeniscusLens.
                    case "Meniscus":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New meniscus lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_MeniscusLens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_MeniscusLens).txtRadius2.Value = (double)oDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_MeniscusLens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_MeniscusLens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;

                    // The cylinder lens branches repeat their spherical counterparts and add a
                    // "width" model parameter, which each of them writes last, to txtWidth.
                    case "Biconcave_Cylinder":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New biconcave cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Biconcave_cyl_Lens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtRadius2.Value = (double)oDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;

                    // The biconvex cylinder lens reads radius1, radius2, distance, diameter and
                    // width into FX64_Biconvex_cyl_Lens.
                    case "Biconvex_Cylinder":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New biconvex cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Biconvex_cyl_Lens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtRadius2.Value = (double)oDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;

                    // The convex cylinder lens reads one radius, then distance, diameter and
                    // width.
                    case "Convex_Cylinder":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Convex cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Convex_cyl_Lens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Convex_cyl_Lens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Convex_cyl_Lens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Convex_cyl_Lens).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;

                    // The concave cylinder lens reads the same four model parameters as the convex
                    // cylinder lens, into FX64_Concave_cyl_Lens.
                    case "Concave_Cylinder":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Concave cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Concave_cyl_Lens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Concave_cyl_Lens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Concave_cyl_Lens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Concave_cyl_Lens).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;

                    // The meniscus cylinder lens reads two radii, distance, diameter and width,
                    // five values in all.
                    case "Meniscus_Cylinder":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New meniscus cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Meniscus_cyl_Lens).txtRadius1.Value = (double)oDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtRadius2.Value = (double)oDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    // The plate reads only "distance" and "diameter"; no radius is involved.
                    case "Plate":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New glass plate";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_PlanarLens).txtDistance.Value = (double)oDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_PlanarLens).txtDiameter.Value = (double)oDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;

                    // The block fills FX64_Square with "depth", "height" and "width" from
                    // ModelParameters.
                    case "Block":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New rectangular glass plate";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Square).txtDepth.Value = (double)oDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_Square).txtHeight.Value = (double)oDef.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_Square).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    // The lens array mixes sources. The outer dimensions depth, height and width
                    // come from ModelParameters, while txtCell and txtRadius come from the
                    // UserParameters "LensColumnOffset" and "LensRadius".
                    case "LensArray_Rect":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New rectangular lens array";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_LensArray).txtDepth.Value = (double)oDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_LensArray).txtHeight.Value = (double)oDef.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_LensArray).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_LensArray).txtCell.Value = (double)oDef.Parameters.UserParameters["LensColumnOffset"].Value;
                            (currentControl as FX64_LensArray).txtRadius.Value = (double)oDef.Parameters.UserParameters["LensRadius"].Value;
                        }
                        break;

                    // The prism's angle goes through FX64_Utility.RadiansToDegree before display,
                    // so the panel shows the converted value rather than the stored one.
                    case "Prism":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New prism";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            // Length and width are copied unchanged. Only the angle is converted,
                            // and it is written to txtAngle.Text as a string rather than to a
                            // Value property. double.ToString() with no format uses the current
                            // culture, so the decimal separator follows the system settings.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Prism).txtLength.Value = (double)oDef.Parameters.ModelParameters["length"].Value;
                            (currentControl as FX64_Prism).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_Prism).txtAngle.Text = FX64_Utility.RadiansToDegree((double)oDef.Parameters.ModelParameters["angle"].Value).ToString();
                        }
                        break;
                    // The pentaprism reads "depth" and "edge" from ModelParameters into
                    // FX64_Pentaprism.
                    case "Pentaprism":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New pentaprism";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Pentaprism).txtDepth.Value = (double)oDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_Pentaprism).txtEdge.Value = (double)oDef.Parameters.ModelParameters["edge"].Value;
                        }

                        break;

                    // The parabola mixes sources. "CA" is read from UserParameters, while "Focus"
                    // and "VDia" come from ModelParameters, with their capitals kept as written.
                    case "Parabola":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New parabola";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Parabola).txtClearAperture.Value = (double)oDef.Parameters.UserParameters["CA"].Value;
                            (currentControl as FX64_Parabola).txtFocus.Value = (double)oDef.Parameters.ModelParameters["Focus"].Value;
                            (currentControl as FX64_Parabola).txtVDia.Value = (double)oDef.Parameters.ModelParameters["VDia"].Value;
                        }
                        break;
                    // The off-axis parabola converts its angle inline, without the utility used by
                    // the prism branch. The stored value is divided by Math.PI and multiplied by
                    // 180.
                    case "OffAxisParabola":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Off Axis Parabola";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            // Worked example for the angle below: a stored 0.5236 gives 0.5236 /
                            // 3.1416 * 180, about 30. The other four model parameters, "Diameter",
                            // "A_", "PFL" and "Y_Offset", are copied unchanged.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);

                            (currentControl as FX64_OffAxisReflector).numAngle.Value = (double)oDef.Parameters.ModelParameters["Angle"].Value / Math.PI * 180;
                            (currentControl as FX64_OffAxisReflector).numDiameter.Value = (double)oDef.Parameters.ModelParameters["Diameter"].Value;
                            (currentControl as FX64_OffAxisReflector).numParamA.Value = (double)oDef.Parameters.ModelParameters["A_"].Value;
                            (currentControl as FX64_OffAxisReflector).numParamPFL.Value = (double)oDef.Parameters.ModelParameters["PFL"].Value;
                            (currentControl as FX64_OffAxisReflector).numParamYOffset.Value = (double)oDef.Parameters.ModelParameters["Y_Offset"].Value;

                        }
                        break;

                    // The ellipse hands all six user parameters to ShowValues in one call, in
                    // positional order D1, D2, CA, F1, VDia, Thickness.
                    case "Ellipse":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New ellipse";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            // All six arguments are evaluated before ShowValues is called. A
                            // missing parameter therefore throws before the call, and none of the
                            // ellipse fields change. Because every argument is a double, swapping
                            // two of them would still compile and would put values into the wrong
                            // fields.
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Ellipse).ShowValues(
                                (double)oDef.Parameters.UserParameters["D1"].Value,
                                (double)oDef.Parameters.UserParameters["D2"].Value,
                                (double)oDef.Parameters.UserParameters["CA"].Value,
                                (double)oDef.Parameters.UserParameters["F1"].Value,
                                (double)oDef.Parameters.UserParameters["VDia"].Value,
                                (double)oDef.Parameters.UserParameters["Thickness"].Value
                            );


                        }
                        break;

                    // The IES light source reads nothing from the parameter collections here. The
                    // occurrence itself is passed to the panel through SetSource.
                    case "IESLightSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New IES Light Source";
                            return;
                        }
                        else
                        {

                            (currentControl as FX64_IESLightSource).SetSource(Occurrence);
                            // The name is set after SetSource, so an exception from SetSource
                            // leaves txtName showing its previous text.
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                        }
                        break;

                    // The image light source loads width and height from ModelParameters first,
                    // then the image path inside a separate try.
                    case "ImageSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Image Lightsource";
                            return;
                        }
                        else
                        {

                            // Same name derivation as the other part-based branches.
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_ImageLightSource).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_ImageLightSource).txtHeight.Value = (double)oDef.Parameters.ModelParameters["height"].Value;
                            // The inner try keeps a missing sketch or image from abandoning the
                            // branch. The width and height already loaded stay, the error is
                            // logged, and control still reaches the break and the flag reset after
                            // the switch.
                            try
                            {
                                // The path is reached through the sketch named "ImageLightsource",
                                // its image named "SourceImage", and that image's referenced file
                                // descriptor. Both names must match the part exactly.
                                string imagePath = oDef.Sketches["ImageLightsource"].SketchImages["SourceImage"].ReferencedFileDescriptor.FileDescriptor.FullFileName;

                                // An empty path leaves SelectedImagePath at its previous value
                                // rather than clearing it.
                                if (imagePath != "")
                                {
                                    (currentControl as FX64_ImageLightSource).SelectedImagePath = imagePath;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The exception is logged and not rethrown, so the outer catch
                                // never sees it.
                                FX64_Utility.LogException(ex);
                            }

                        }

                        break;

                    // For the ray light source, the occurrence is handed to the panel's Occurrence
                    // property before the name is set. No parameters are read in this method.
                    case "RayLightSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Ray Light Source";
                            return;
                        }
                        else
                        {
                            (currentControl as FX64_RayLightSource).Occurrence = Occurrence;

                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                        }
                        break;

                    // For the sun light source the order is: assign Occurrence to the panel, set
                    // the name, then call FillControls. FillControls therefore runs after the
                    // panel already holds this occurrence.
                    case "SunLightSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Sun Light Source";
                            return;
                        }
                        else
                        {
                            (currentControl as FX64_SunLightSource).Occurrence = Occurrence;

                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            (currentControl as FX64_SunLightSource).FillControls();

                        }
                        break;

                    // The grating reads "height" and then "width" from ModelParameters into
                    // FX64_Grating.
                    case "Grating":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New rectangular grating";
                            return;
                        }
                        else
                        {
                            txtName.Text = Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition oDef = (Occurrence.Definition as PartComponentDefinition);
                            (currentControl as FX64_Grating).txtHeight.Value = (double)oDef.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_Grating).txtWidth.Value = (double)oDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                }

                //reenable changes in child control parameter
                (currentControl as FX64_IControlParameters).bSettingValues = false;
            }
            catch (Exception ex)
            {
                // Reached from any branch that throws, except failures inside the image branch's
                // inner try. It repeats the flag reset from the end of the try block.
                FX64_Utility.LogException(ex);
                (currentControl as FX64_IControlParameters).bSettingValues = false;
            }
        }
    }


}
