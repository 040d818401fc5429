/*
 * Translates an Inventor assembly into the GeometryDefinitions scene model used for ray tracing.
 * ExportAssembly first gathers IES definitions, wavelengths, spectra and materials from optic
 * attribute sets into the static tempAsm. CreateAssembly then recurses through occurrences, and
 * CreatePart turns each face either into a feature (cone or spline revolve, torus revolve,
 * off-axis parabola, asphere) or into a generic Face with geometry, boundaries and optical
 * properties. Those builders look up material, spectrum and IES indices in tempAsm, so the
 * gathering must finish first. The IES region expands photometric tables into a dense,
 * interpolated one-degree intensity grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using GeometryDefinitions;
using Inventor;
using ralneDex;
using ralneDex.Classes;
using ralneDex.IES;
using OpticData;
using static ralneDex.FX64_Serialization;
using static ralneDex.FX64_Utility;
using Application = Inventor.Application;
using Assembly = GeometryDefinitions.Assembly;
using BSplineCurve = GeometryDefinitions.BSplineCurve;
using Circle = GeometryDefinitions.Circle;
using Color = System.Drawing.Color;
using Cone = GeometryDefinitions.Cone;
using Cylinder = GeometryDefinitions.Cylinder;
using EllipseFull = GeometryDefinitions.EllipseFull;
using EllipticalArc = GeometryDefinitions.EllipticalArc;
using EllipticalCone = GeometryDefinitions.EllipticalCone;
using EllipticalCylinder = GeometryDefinitions.EllipticalCylinder;
using Face = GeometryDefinitions.Face;
using Feature = GeometryDefinitions.Feature;
using Line = GeometryDefinitions.Line;
using LineSegment = GeometryDefinitions.LineSegment;
using Material = GeometryDefinitions.Material;
using Path = System.IO.Path;
using Plane = GeometryDefinitions.Plane;
using Point = Inventor.Point;
using Polyline = GeometryDefinitions.Polyline;
using RevolveFeature = GeometryDefinitions.RevolveFeature;
using Spectrum = GeometryDefinitions.Spectrum;
using Sphere = GeometryDefinitions.Sphere;
using Thread = System.Threading.Thread;
using Torus = GeometryDefinitions.Torus;
using Wave = OpticData.Wave;

namespace InventorGeometry
{
    /// <summary>
    /// Holds only static members. Every export shares the static fields below, including tempAsm,
    /// which ExportAssembly replaces at the start of each run.
    /// </summary>
    public class ExportModel
    {
        /// <summary>
        /// Backing field for MySettings. CreateFace reads MySettings once and then reads this field
        /// directly, so it sees the settings that getter just refreshed.
        /// </summary>
        internal static FX64_GeneralSettings mySettings = null;
        internal static FX64_GeneralSettings MySettings
        {
            // Each read builds a new FX64_GeneralSettings from
            // LambdaSpectApplication.GeneralSettings. If that throws, the message is logged and
            // the previously stored object, which may be null, is returned unchanged.
            get
            {
                try
                {
                    mySettings = new FX64_GeneralSettings(LambdaSpectApplication.GeneralSettings);
                }
                catch
                {
                    Log("Exception in frmGeneralSettings_Load");
                }

                return mySettings;
            }
            set { mySettings = value; }
        }

        #region Modell
        /// <summary>
        /// Per-coordinate tolerance for PointsCoincident: two 2D points match when both |dx| and
        /// |dy| are at most 1e-10.
        /// </summary>
        private const double _TAU_EPS = 1e-10;
        public static Application InvApp
        {
            get { return FX64_Utility.InvApp; }
        }

        /// <summary>
        /// Scratch state for mapping an edge to its counterpart on the finest alternate body.
        /// CreateBSplineFromArc and the elliptical-arc branch of CreatePart write these on every
        /// call, so the values only mean something inside that call.
        /// </summary>
        private static Inventor.Face oParentFace;
        private static List<Edge> oParentFaceEdges;
        private static SurfaceBody oAltBody;
        private static Edge oAltEdge;
        private static int toleranceCount;
        private static int vertexCount;

        /// <summary>
        /// Output buffers for Face.CalculateFacets. GetFacets resets them before each call and
        /// hands the filled arrays to the result object.
        /// </summary>
        private static int facetCount = 0;
        private static double[] existingTolerances;

        private static double[] vertexCoords;
        private static double[] normals;
        private static int[] vertexIndices;

        /// <summary>
        /// Intermediates of ConvertCoordsTypeBtoTypeC: the direction components m, n and p and the
        /// two input angles in radians. Every conversion rewrites them.
        /// </summary>
        private static double m;
        private static double n;
        private static double p;
        private static double Vb;
        private static double H;

        /// <summary>
        /// Collects the lookups for the current export: IES definitions, wavelengths, spectra and
        /// materials. CreateOpticalProperties, the feature builders and the light-source factories
        /// resolve names to list indices against it, so it must be filled before CreateAssembly
        /// runs.
        /// </summary>
        [XmlIgnore] private static Assembly tempAsm = null;

        /// <summary>
        /// Spectra named by active light sources, kept from the latest ExportAssembly run.
        /// </summary>
        private static List<FX64_Spectrum> LsSpectrums = null;



        /// <summary>
        /// Entry point that builds the exported Assembly for a whole document. The order matters:
        /// IES definitions, then wavelengths, then spectra (which store wavelength indices), then
        /// materials (whose refractive index lists follow the final wavelength order). Only then is
        /// the geometry built, and its builders look those indices up in tempAsm.
        /// </summary>
        public static Assembly ExportAssembly(AssemblyDocument InventorAssembly)
        {
            // Creates a new transient matrix and copies its data out; this becomes the root
            // assembly's transformation.
            double[] inputMatrix = new double[0];
            InvApp.TransientGeometry.CreateMatrix().GetMatrixData(ref inputMatrix);

            // A fresh collector per export, so indices from an earlier run can't leak into this
            // one.
            tempAsm = new Assembly();

            // Occurrences tagged FX64_LensArray, collected before the representation switch and
            // passed back to it at the end.
            List<ComponentOccurrence> LensArrays = GetAllLensArrays(InventorAssembly);

            SwapLensArrayRepresentation(ref LensArrays, LensArrayRepresentation.AsVirtual);

            // Gathered first, because the IES point sources built later find their IesID by name
            // in this list.
            tempAsm.AllIesDefinitions = GetAllIesDefinitions(InventorAssembly);
            Spectrum emptySpectrum;

            // IES spectrum
            if (tempAsm.AllIesDefinitions.Count > 0)
            {
                // When IES sources exist, the wavelength list restarts as {555} and spectrum 0 is
                // the IES spectrum, weighting that index by 1. CreatePointLightSourcePart relies
                // on both: it uses SpectrumID 0 and takes its luminosity scale from
                // AllWavelengths[0].
                tempAsm.AllWavelengths = new List<double>() { 555 };

                emptySpectrum = new Spectrum();
                emptySpectrum.Name = "IES spectrum";
                emptySpectrum.WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>>() { new GeometryDefinitions.KeyValuePair<int, double>(0, 1) };

                tempAsm.AllUsedSpectrums = new List<Spectrum>() { emptySpectrum };
            }

            // Image spectrum
            if (ContainsImageSource(InventorAssembly))
            {
                // first is the index the first appended image wavelength will get. For example it
                // is 1 when the IES branch left {555}, so the image spectrum's keys run from first
                // to first + 9.
                int first = tempAsm.AllWavelengths.Count;
                tempAsm.AllWavelengths.AddRange(new List<double>() { 380, 420, 455, 495, 530, 570, 605, 645, 680, 720 });

                emptySpectrum = new Spectrum();
                emptySpectrum.Name = "Image Spectrum";
                // The keys are the ten wavelengths' positions in AllWavelengths, each with weight 1.
                emptySpectrum.WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>>() { new GeometryDefinitions.KeyValuePair<int, double>(first, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 1, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 2, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 3, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 4, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 5, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 6, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 7, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 8, 1), new GeometryDefinitions.KeyValuePair<int, double>(first + 9, 1) };

                tempAsm.AllUsedSpectrums.AddRange(new List<Spectrum>() { emptySpectrum });
            }

            // Dispersion
            if (LambdaSpectApplication.GeneralSettings.Dispersion)
                {
                // With dispersion on, every spectrum named by an active light source is added.
                // Appending and then calling Distinct keeps each first occurrence in place, so the
                // indices already used by the IES and image spectra stay valid. Example: {555}
                // plus spectrum wavelengths {450, 555} gives {555, 450, 555}, then {555, 450}.
                LsSpectrums = GetAllLambdaSpectSpectrums(InventorAssembly);
                tempAsm.AllWavelengths.AddRange(GetAllDistinctWavelengths(LsSpectrums));
                tempAsm.AllWavelengths = tempAsm.AllWavelengths.Distinct().ToList();
                // Converted only after the wavelength list is final, because each entry stores an
                // index into it.
                tempAsm.AllUsedSpectrums.AddRange(GetAllUsedSpectrums(LsSpectrums, tempAsm.AllWavelengths));
            }
            // Mono/poly Dispersion
            else
            {
                // With dispersion off, the configured single wavelength is appended and the proxy
                // spectrum points at its index. IndexOf returns the first match, so a wavelength
                // that is already present, such as 555 from the IES branch, makes the proxy reuse
                // that earlier index.
                tempAsm.AllWavelengths.AddRange(new List<double>() { LambdaSpectApplication.GeneralSettings.SingleWavelength });

                emptySpectrum = new Spectrum();
                emptySpectrum.Name = "Proxy Spectrum";
                emptySpectrum.WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>>() { new GeometryDefinitions.KeyValuePair<int, double>(tempAsm.AllWavelengths.IndexOf(LambdaSpectApplication.GeneralSettings.SingleWavelength), 1) };

                tempAsm.AllUsedSpectrums.AddRange(new List<Spectrum>() { emptySpectrum });

                // In this mode only monochromatic spectra are added. Their wavelengths are merged
                // the same way as with dispersion.
                LsSpectrums = GetAllLambdaSpectSpectrums(InventorAssembly, true);
                tempAsm.AllWavelengths.AddRange(GetAllDistinctWavelengths(LsSpectrums));
                tempAsm.AllWavelengths = tempAsm.AllWavelengths.Distinct().ToList();
                tempAsm.AllUsedSpectrums.AddRange(GetAllUsedSpectrums(LsSpectrums, tempAsm.AllWavelengths));
            }

            // remove duplicated wavelengths and spectra
            tempAsm.AllWavelengths = tempAsm.AllWavelengths.Distinct().ToList();
            tempAsm.AllUsedSpectrums = tempAsm.AllUsedSpectrums.Distinct().ToList();

            // Built last among the lookups because each material's RefIndices list is aligned by
            // position with AllWavelengths.
            tempAsm.AllUsedMaterials = GetAllUsedMaterials(InventorAssembly, tempAsm.AllWavelengths);

            // Only the top-level occurrences are passed in; CreateAssembly recurses into
            // sub-assemblies itself.
            Assembly asm = CreateAssembly(InventorAssembly.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>(), InventorAssembly.DisplayName, inputMatrix);

            // CreateAssembly returns a new Assembly without the lookups, so they are copied over
            // from tempAsm here.
            asm.Name = InventorAssembly.DisplayName;
            asm.AllUsedMaterials = tempAsm.AllUsedMaterials;
            asm.AllUsedSpectrums = tempAsm.AllUsedSpectrums;
            asm.AllWavelengths = tempAsm.AllWavelengths;
            asm.AllIesDefinitions = tempAsm.AllIesDefinitions;

            SwapLensArrayRepresentation(ref LensArrays, LensArrayRepresentation.AsModel);

            return asm;
        }
        /// <summary>
        /// Reports whether any face tagged as an image light face belongs to an occurrence that is
        /// unsuppressed, visible and enabled. A failing attribute search counts as no image source,
        /// and a face whose occurrence can't be queried is skipped.
        /// </summary>
        private static bool ContainsImageSource(AssemblyDocument InventorAssembly)
        {
            IEnumerable InventorFaces = null;
            try
            {
                InventorFaces = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_ImageFace");
            }
            catch
            {
                return false;
            }
            foreach (FaceProxy Face in InventorFaces)
            {
                try
                {
                    if (!Face.ContainingOccurrence.Suppressed && Face.ContainingOccurrence.Visible && Face.ContainingOccurrence.Enabled)
                        return true;
                }
                catch { }
            }

            return false;
        }
        /// <summary>
        /// Target states passed to SwapLensArrayRepresentation before and after the export.
        /// </summary>
        private enum LensArrayRepresentation
        {
            AsModel = 0,
            AsVirtual = 1
        }
        private static void SwapLensArrayRepresentation(ref List<ComponentOccurrence> LensArrays, LensArrayRepresentation action)
        {
        }
        /// <summary>
        /// Returns objects tagged FX64_LensArray. OfType drops any tagged entity that isn't a
        /// component occurrence.
        /// </summary>
        private static List<ComponentOccurrence> GetAllLensArrays(AssemblyDocument InventorAssembly)
        {
            return InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LensArray").OfType<ComponentOccurrence>().ToList();
        }
        /// <summary>
        /// Reads the serialized FX64_IES attached to each active occurrence, removes duplicates
        /// with IES_Comparer, and expands each one into a definition named after its file.
        /// FillLightsource is asked for 181 vertical by 361 horizontal samples. Two distinct files
        /// with the same name would share a Name, and CreatePointLightSourcePart picks the first
        /// match.
        /// </summary>
        private static List<IES_Definition> GetAllIesDefinitions(AssemblyDocument InventorAssembly)
        {
            List<FX64_IES> Distributions = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_IES_Data").OfType<ComponentOccurrence>().Where(occ => !occ.Suppressed && occ.Visible && occ.Enabled).Select(occ => readByteArray<FX64_IES>(occ.GetAttribute<byte[]>("FX64_IES_Data"))).Distinct(new IES_Comparer()).ToList();

            List<IES_Definition> AllDefinitions = new List<IES_Definition>();
            IES_Definition def;

            foreach (FX64_IES distribution in Distributions)
            {
                def = new IES_Definition();
                def.Name = Path.GetFileNameWithoutExtension(distribution.FilePath);
                def.IesData = FillLightsource(distribution, 181, 361);
                def.Direction = IES_Definition.IesDirectionEnum.ItemFaceOutwards;

                AllDefinitions.Add(def);
            }

            return AllDefinitions;
        }
        /// <summary>
        /// Returns the wavelengths with positive intensity from all spectra, deduplicated and
        /// sorted ascending. Zero-intensity waves never enter the wavelength list.
        /// </summary>
        private static List<double> GetAllDistinctWavelengths(List<FX64_Spectrum> LsSpectrums)
        {
            return LsSpectrums.SelectMany(spc => spc.Waves.Where(wave => wave.Intensity > 0).Select(wave => wave.Length)).Distinct().OrderBy(wl => wl).ToList();
        }
        /// <summary>
        /// Collects the distinct spectrum names of active light-source occurrences and resolves
        /// each through GetSpectrumByName. With bOnlyMono set, only monochromatic spectra are kept.
        /// </summary>
        private static List<FX64_Spectrum> GetAllLambdaSpectSpectrums(AssemblyDocument InventorAssembly, bool bOnlyMono = false)
        {
            IEnumerable<ComponentOccurrence> InventorOccurrences = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_SpectrumName", "*").OfType<ComponentOccurrence>().Where(occ => !occ.Suppressed && occ.Visible && occ.Enabled);
            List<string> distinctSpectrumNames = InventorOccurrences.Select(occ => (string)occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_SpectrumName"].Value).Distinct().ToList();

            List<FX64_Spectrum> LsSpectrums = distinctSpectrumNames.Select(name => GetSpectrumByName(name)).ToList();

            if (bOnlyMono)
            {
                LsSpectrums = LsSpectrums.Where(spc => spc.SpectrumType == FX64_Spectrum.eSpectrumType.monochromatic).ToList();
            }

            return LsSpectrums;
        }
        /// <summary>
        /// Resolves the distinct material names of active occurrences, skipping '-', empty names
        /// and any name for which GetGlassByName returns null. Each Material gets one refractive
        /// index per entry of AllDistinctWavelengths, in the same order, so a wavelength index
        /// selects its refractive index directly.
        /// </summary>
        private static List<Material> GetAllUsedMaterials(AssemblyDocument InventorAssembly, List<double> AllDistinctWavelengths)
        {
            List<string> distinctMaterialNames = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_Material", "*").OfType<ComponentOccurrence>().Where(occ => !occ.Suppressed && occ.Visible && occ.Enabled).Select(occ => (string)occ.AttributeSets["FX64_Optic_Attributes"]["FX64_Material"].Value).Where(matname => matname != "-" && matname != "").Distinct().ToList();
            List<Glass> LSGlasses = distinctMaterialNames.Select(name => GetGlassByName(name)).Where(lsGlass => lsGlass != null).ToList();

            return LSGlasses.Select(lsGlass => 
            { 
                Material mat = new Material(); 
                mat.MaterialName = lsGlass.Name; mat.Nd = lsGlass.RefIndex_nd; 
                mat.RefIndices = AllDistinctWavelengths.Select(wl => lsGlass.GetRefractiveIndex(wl, 0.0001)).ToList(); 
                return mat; 
            }).ToList();
        }
        /// <summary>
        /// Converts each spectrum into wavelength-index/weight pairs. Weights are divided by the
        /// sum of all intensities, so intensities 2 and 6 become 0.25 and 0.75. Only positive waves
        /// are kept, and GetAllDistinctWavelengths already added all of their wavelengths to the
        /// list, so IndexOf finds each one.
        /// </summary>
        private static List<Spectrum> GetAllUsedSpectrums(List<FX64_Spectrum> LsSpectrums, List<double> AllDistinctWavelengths)
        {
            return LsSpectrums.Select(lsSpc =>
            {
                Spectrum spc = new Spectrum();
                spc.Name = lsSpc.Name;
                double scale = 1 / lsSpc.Waves.Select(wave => wave.Intensity).Sum();
                spc.WavelengthIndex_Intensity_Lookup = lsSpc.Waves.Where(wave => wave.Intensity > 0).Select(wave => new GeometryDefinitions.KeyValuePair<int, double>(AllDistinctWavelengths.IndexOf(wave.Length), wave.Intensity * scale)).ToList();
                return spc;
            }).ToList();
        }

        /// <summary>
        /// Recursively builds an Assembly from occurrences. Occurrences with children become
        /// sub-assemblies carrying their own transformation. Leaf occurrences contribute parts for
        /// visible bodies and visible work surfaces, plus IES or Sun light-source parts.
        /// </summary>
        internal static Assembly CreateAssembly(IEnumerable<ComponentOccurrence> components, string name, double[] transformation)
        {
            Assembly assembly = new Assembly();

            assembly.Transformation = transformation;


            // Recursive searching the component occurrences
            foreach (ComponentOccurrence occ in components)
            {
                // Suppressed occurrences are always skipped; invisible or disabled ones are
                // skipped only when the matching general setting asks for it.
                if (occ.Suppressed || (!occ.Visible && LambdaSpectApplication.GeneralSettings.IgnoreInvisibleParts) || (!occ.Enabled && LambdaSpectApplication.GeneralSettings.IgnoreDisabledParts))
                    continue;

                // The sub-occurrences are copied into a list and passed down together with this
                // occurrence's name and its transformation, rounded by Geometry.Round.
                if (occ.SubOccurrences.Count > 0)
                {
                    List<ComponentOccurrence> subOccurrences = new List<ComponentOccurrence>();

                    foreach (ComponentOccurrence subOcc in occ.SubOccurrences)
                    {
                        subOccurrences.Add(subOcc);
                    }

                    double[] subTransformation = new double[0];
                    occ.Transformation.GetMatrixData(ref subTransformation);
                    Geometry.Round(ref subTransformation);

                    // recursion
                    assembly.SubAssemblies.Add(CreateAssembly(subOccurrences, occ.Name, subTransformation));
                }
                else
                {
                    // Get occurrence transformation
                    double[] occTransformation = new double[0];
                    // Leaf transformation, shared by every part created from this occurrence.
                    occ.Transformation.GetMatrixData(ref occTransformation);
                    Geometry.Round(ref occTransformation);

                    SurfaceBodyProxy InventorSurfaceBody;
                    string PartName;

                    // surfaces
                    foreach (SurfaceBodyProxy item in occ.SurfaceBodies)
                    {
                        // Hidden bodies are left out. The part name is the document's display name
                        // without its extension.
                        if (item.Visible == true)
                        {
                            InventorSurfaceBody = item;
                            PartName = (occ.Definition.Document as PartDocument).DisplayName;
                            PartName = Path.GetFileNameWithoutExtension(PartName);

                            assembly.Parts.Add(CreatePart(InventorSurfaceBody, PartName, occTransformation));
                        }
                    }

                    // work surfaces
                    if (occ.Definition is PartComponentDefinition)
                    {
                        // Work surfaces belong to the part definition, so each body is wrapped in
                        // a proxy through the occurrence. This puts it in the same assembly
                        // context as the occurrence's own bodies.
                        WorkSurfaces workSurfaces = (occ.Definition as PartComponentDefinition).WorkSurfaces;

                        // Inventor collections are 1-based, hence i runs from 1 to Count.
                        for (int i = 1; i <= workSurfaces.Count; i++)
                        {
                            foreach (SurfaceBody item in workSurfaces[i].SurfaceBodies)
                            {
                                if (item.Visible == true)
                                {
                                    PartName = (occ.Definition.Document as PartDocument).DisplayName;
                                    PartName = Path.GetFileNameWithoutExtension(PartName);
                                    occ.CreateGeometryProxy((object)item, out object GeometryProxy);

                                    assembly.Parts.Add(CreatePart(GeometryProxy as SurfaceBodyProxy, PartName, occTransformation));
                                }
                            }
                        }

                        // check custom light sources, point always
                        if (occ.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && occ.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Type"] && occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Type"].Value.ToString() == "IES")
                        {
                            // An occurrence whose FX64_LightSource_Type is 'IES' becomes one
                            // point-source part. 'Sun' becomes one disk-source part per target.
                            // Other types add nothing here.
                            assembly.Parts.Add(CreatePointLightSourcePart(occ, occTransformation));
                        }
                        else if (occ.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && occ.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Type"] && occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Type"].Value.ToString() == "Sun")
                        {
                            assembly.Parts.AddRange(CreateSunLightSourceParts(occ, occTransformation));
                        }
                        else // ignore all other sources
                            continue;
                    }
                }
            }

            return assembly;
        }
        /// <summary>
        /// Builds a part with a single geometry-less face that carries an IES light source. The
        /// source finds its IES definition by file name, uses spectrum 0, and converts the stored
        /// lumen value into power.
        /// </summary>
        internal static Part CreatePointLightSourcePart(ComponentOccurrence occ, double[] transformation)
        {
            Part part = new Part();
            part.Name = occ.Name;
            part.Transformation = transformation;

            Face face = new Face();
            face.IdAttribute = CreateIdAttribute(occ);
            face.Geometry = new GeometryDefinitions.NoGeometry();
            face.OpticalProperties = new OpticalProperties();

            LightSourceIES lightSource = new LightSourceIES();
            face.OpticalProperties.LightSource = lightSource;

            // The ray count is stored as a double attribute and converted to a 64-bit integer,
            // rounding to the nearest value.
            lightSource.RaysCount = Convert.ToInt64(occ.GetAttribute<double>("FX64_IESLightSource_RayCount"));

            FX64_IES IES = null;
            try
            {
                IES = readByteArray<FX64_IES>(occ.GetAttribute<byte[]>("FX64_IES_Data"));
            }
            catch { }

            var name = Path.GetFileNameWithoutExtension(IES.FilePath);
            // IesID is the position of the first definition whose Name equals this file's name
            // without extension. First throws if GetAllIesDefinitions did not collect it, for
            // example for an occurrence it filtered out as inactive.
            lightSource.IesID = tempAsm.AllIesDefinitions.IndexOf(tempAsm.AllIesDefinitions.First(i => i.Name == name));

            // Spectrum 0 is the IES spectrum that ExportAssembly places first whenever any IES
            // definition was collected.
            lightSource.SpectrumID = 0;
            double scale = 0.0014640859711282247;
            try
            {
                // The luminosity table is indexed by whole nanometres from 380, so 555 nm reads
                // entry 175. Dividing by 683.02 converts the source's lumens into power at that
                // wavelength. If the index falls outside the table, the constant fallback is kept.
                scale = ralneDex.FX64_SpectralColor.CIE1988LuminosityFunction[(int)Math.Floor(tempAsm.AllWavelengths[0]) - 380] / 683.02;
            }
            catch
            {
                scale = 0.0014640859711282247;
            }
            lightSource.Power = IES.StartLumen * scale;

            part.Faces.Add(face);

            return part;
        }
        /// <summary>
        /// Creates one disk-shaped custom light source per target returned by GetTargetGeometry,
        /// each facing along the sun direction. With several targets, the configured ray count is
        /// shared out by disk area. Power always follows the disk's own area.
        /// </summary>
        internal static IEnumerable<Part> CreateSunLightSourceParts(ComponentOccurrence occ, double[] trans)
        {
            List<Part> parts = new List<Part>();

            Part part;
            Face face;

            AssemblyDocument Parent = occ.Parent.Document as AssemblyDocument;
            FX64_LightSourceSun.TargetRangeBoxEnum TargetRangeBox = LambdaSpectApplication.GeneralSettings.SunLightSourceTargetFullAssemly ? FX64_LightSourceSun.TargetRangeBoxEnum.Assembly : FX64_LightSourceSun.TargetRangeBoxEnum.ImportDetector;
            FX64_LightSourceSun.TargetFacesEnum TargetFaceType = LambdaSpectApplication.GeneralSettings.SunLightSourceTargetType;

            List<Tuple<double[], double>> TargetGeometry;
            FX64_LightSourceSun.GetTargetGeometry(Parent, TargetRangeBox, TargetFaceType, out TargetGeometry);

            Plane plane;
            
            Circle circle;
            LightSourceCustom customLS;

            // The sun vector is scaled to unit length pointing the opposite way, and then its Z
            // component is negated. The result is the emission direction used for every disk's
            // plane normal and circle axis.
            double[] direction = FX64_LightSourceSun.GetCartesianSunVector(Parent);
            direction = FX64_Math.SetVectorLength(direction, -1);
            direction[2] = -direction[2];

            // calculate total power;
            double totalArea = 0;

            // The total area is only needed to share rays among several disks; a single disk keeps
            // the full ray count.
            if (TargetGeometry.Count > 1)
            {
                totalArea = TargetGeometry.Sum(item => item.Item2 * item.Item2 * Math.PI);
            }

            for (int i = 0; i < TargetGeometry.Count; i++)
            {
                part = new Part();
                part.Name = occ.Name;
                part.Transformation = trans;

                // Each target part gets its own Plane, so every disk keeps its own position.
                plane = new Plane();
                plane.Normal_Absolute = plane.Normal = direction;
                plane.PointOnFace = plane.RootPoint = TargetGeometry[i].Item1;

                circle = new Circle();
                circle.AxisVector = direction;
                circle.Center = TargetGeometry[i].Item1;
                circle.Radius = TargetGeometry[i].Item2;

                face = new Face();
                face.IdAttribute = CreateIdAttribute(occ);
                face.Boundaries = new List<CurveGeometry>();
                face.Boundaries.Add(circle);
                face.Geometry = plane;

                face.OpticalProperties = new OpticalProperties();

                // A new source is created per disk, so each disk's ray count starts again from the
                // attribute value before it is scaled.
                customLS = CreateCustomLightsourceFromSunLightsource(occ);
                
                if(TargetGeometry.Count > 1)
                {
                    // Rays are split by area share. Example: radii 1 and 2 give areas π and 4π,
                    // total 5π, so one million rays become 200000 and 800000.
                    customLS.RaysCount = Convert.ToInt64(customLS.RaysCount * ((TargetGeometry[i].Item2 * TargetGeometry[i].Item2 * Math.PI) / totalArea));
                }
                // Power is the disk area divided by 10000; radius 2 gives 4π/10000 ≈ 0.00126.
                customLS.Power = TargetGeometry[i].Item2 * TargetGeometry[i].Item2 * Math.PI / 10000;

                face.OpticalProperties.LightSource = customLS;

                part.Faces.Add(face);

                parts.Add(part);
            }

            return parts;
        }
        /// <summary>
        /// Wraps the face built by CreateDetectorFace in a part named after the occurrence, with
        /// the given transformation.
        /// </summary>
        [Obsolete]
        internal static Part CreateDetectorPart(PlanarSketch DetectorSketch, ComponentOccurrence occ, double[] transformation)
        {
            Part part = new Part();
            part.Name = occ.Name + " Detector Sketch";
            part.Transformation = transformation;
            part.Faces.Clear();

            part.Faces.Add(CreateDetectorFace(DetectorSketch, occ));
            return part;
        }
        /// <summary>
        /// Turns one surface body into a Part. For each face the checks run in a fixed order: a
        /// cone generated from a sketch line by a revolve, an off-axis parabola, a complex asphere,
        /// a revolve-created spline or torus face, and finally a non-revolved torus bounded by two
        /// circles. The first check that yields a feature adds it and moves on to the next face.
        /// Any other face becomes a generic Face through CreateFace.
        /// </summary>
        internal static Part CreatePart(SurfaceBodyProxy InventorSurfaceBody, string name, double[] transformation)
        {
            Part part = new Part();
            part.Name = name + " " + InventorSurfaceBody.Name;
            part.Transformation = transformation;
            part.Faces.Clear();

            UserParameters userParameters = null;

            try
            {
                userParameters = ((InventorSurfaceBody.Parent as ComponentOccurrence).Definition as PartComponentDefinition).Parameters.UserParameters;
            }
            catch
            {
                userParameters = null;
            }

            Face face;

            foreach (FaceProxy InventorFace in InventorSurfaceBody.Faces)
            {
                try
                {
                    // The try lets faces whose creating curve or feature can't be queried fall
                    // through to the later checks instead of aborting the whole part.
                    if (InventorFace.Geometry is Inventor.Cone && InventorFace._CreatedFromCurve is SketchLineProxy && InventorFace.CreatedByFeature is Inventor.RevolveFeature)
                    {
                        SketchLineProxy profileLine = InventorFace._CreatedFromCurve as SketchLineProxy;
                        RevolveFeature revolveFeature = null;

                        revolveFeature = CreateConeAsRevolveFeature(InventorSurfaceBody, InventorFace, profileLine);
                        // In this branch, facets and strokes depend on BSaveGPURays alone.
                        if (LambdaSpectApplication.GeneralSettings.BSaveGPURays)
                        {
                            GetFacets(InventorFace, revolveFeature);
                            GetStrokes(InventorFace, revolveFeature);
                        }

                        // The feature is added before the null test; only a non-null feature ends
                        // the handling of this face.
                        part.Features.Add(revolveFeature);

                        if (revolveFeature != null)
                            continue;
                    }
                }
                catch { }

                // Any stored value other than the 'no' default marks the face as an off-axis
                // parabola.
                string offAxis = InventorFace.GetAttribute<string>("FX64_OffAxisParabola", "no");

                if (offAxis != "no")
                {
                    OffAxisParabolaFeature offAxisParabolaFeature = null;

                    try
                    {
                        Func<Material, bool> del = null;

                        double offAxisParabolaFeatureValue;
                        PartComponentDefinition partDef = InventorFace.ContainingOccurrence.Definition as PartComponentDefinition;

                        offAxisParabolaFeature = new OffAxisParabolaFeature();

                        // The parabola's shape comes from the part's parameters, not from the face
                        // geometry. A missing Diameter, Y_Offset or PFL parameter, or a missing
                        // Vertex work point, throws; the catch then nulls the feature and the face
                        // continues to the later checks.
                        offAxisParabolaFeatureValue = (double)partDef.Parameters["Diameter"].Value;
                        Geometry.Round(ref offAxisParabolaFeatureValue);
                        offAxisParabolaFeature.Diameter = (double)offAxisParabolaFeatureValue;
                        offAxisParabolaFeatureValue = (double)partDef.Parameters["Y_Offset"].Value;
                        Geometry.Round(ref offAxisParabolaFeatureValue);
                        offAxisParabolaFeature.OffsetY = (double)offAxisParabolaFeatureValue;
                        offAxisParabolaFeatureValue = (double)partDef.Parameters["PFL"].Value;
                        Geometry.Round(ref offAxisParabolaFeatureValue);
                        offAxisParabolaFeature.ParentFocalLength = (double)offAxisParabolaFeatureValue;

                        double[] vector = new double[3];
                        // The vertex is read in the part's own coordinates; the part's
                        // Transformation places it in the assembly.
                        partDef.WorkPoints["Vertex"].Point.GetPointData(ref vector);

                        Geometry.Round(ref vector);

                        offAxisParabolaFeature.VertexCoord = vector;

                        ((GeometryDefinitions.Feature)offAxisParabolaFeature).IdAttribute = CreateIdAttribute(InventorFace);

                        AttributeSet attSet = InventorFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? InventorFace.AttributeSets["FX64_Optic_Attributes"] : null;
                        var occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

                        OpticalProperties opticalProperties = new OpticalProperties();
                        // Material lookup shared by all feature builders. The occurrence's
                        // FX64_Material must be set, must not be '-' or empty, and must name a
                        // material in tempAsm, either exactly or after trimming. MaterialID then
                        // uses the trimmed match, so 'X ' and 'X' resolve to the same index; if
                        // the test fails, MaterialID keeps its default.
                        if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                            occAttributes["FX64_Material"].Value.ToString() != "-" &&
                            occAttributes["FX64_Material"].Value.ToString() != "" &&
                            ( tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) ||
                              tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()) // Hack for Schott: Glasses with spaces at the end in OpticData!
                            )
                           )
                        {
                            opticalProperties.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(del ?? (del = (mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()))));
                        }

                        // CreateCoating returns null when the face has no Coating attribute, and
                        // the propagation mechanism then falls back to Absorb.
                        opticalProperties.Coating = CreateCoating(attSet);

                        ((GeometryDefinitions.Feature)offAxisParabolaFeature).OpticalProperties = opticalProperties;
                        if (opticalProperties.Coating != null)
                        {
                            ((GeometryDefinitions.Feature)offAxisParabolaFeature).PropagationMechanism = opticalProperties.Coating.PropagationMechanism;
                        }
                        else
                        {
                            ((GeometryDefinitions.Feature)offAxisParabolaFeature).PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.Absorb;
                        }
                    }
                    catch
                    {
                        offAxisParabolaFeature = null;
                    }

                    // A parabola built without errors ends this face's handling.
                    if (offAxisParabolaFeature != null)
                    {
                        if (LambdaSpectApplication.GeneralSettings.BSaveGPURays || LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                        {
                            GetFacets(InventorFace, offAxisParabolaFeature);
                            GetStrokes(InventorFace, offAxisParabolaFeature);
                        }

                        part.Features.Add(offAxisParabolaFeature);
                        continue;
                    }
                }

                // save as asphere feature
                if (InventorFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && InventorFace.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["ComplexAsphereFace"])
                {
                    // Faces tagged ComplexAsphereFace are exported from the part's asphere
                    // parameters. Unlike the parabola branch, this call isn't wrapped in a try, so
                    // a missing parameter throws out of CreatePart.
                    AsphereFeature asphereFeature = CreateAsphereFeature(InventorFace);

                    if (LambdaSpectApplication.GeneralSettings.BSaveGPURays || LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                    {
                        GetFacets(InventorFace, asphereFeature);
                        GetStrokes(InventorFace, asphereFeature);
                    }

                    part.Features.Add(asphereFeature);
                    continue;
                }
                else if (InventorFace.NativeObject.CreatedByFeature is Inventor.RevolveFeature)
                {
                    // Spline surfaces of revolution are re-described by their profile curve. The
                    // first edge that is a B-spline, or an elliptical arc with a B-spline twin on
                    // the alternate body, becomes the profile, and the loop stops there.
                    if (InventorFace.Geometry is BSplineSurface && InventorFace.Edges.OfType<Edge>().Any(edge => edge.Geometry is Inventor.BSplineCurve || edge.Geometry is Inventor.EllipticalArc))
                    {
                        RevolveFeature revolveFeature = null;
                        Inventor.BSplineCurve edgeProfile;

                        foreach (Edge InventorEdge in InventorFace.Edges)
                        {
                            edgeProfile = null;
                            // For better export quality track dependency to the parent face edge instead of the repaired face edge chopped by sweep boolean operations
                            if (InventorEdge.Geometry is Inventor.EllipticalArc)
                            {
                                // The edge's position among the edges of its simplest parent face
                                // (the one with the fewest edges) picks the same position in the
                                // finest alternate body's edge list. This relies on both lists
                                // enumerating edges in matching order.
                                Edge oNativeEdge = (InventorEdge as EdgeProxy).NativeObject;
                                oParentFace = oNativeEdge.Faces.OfType<Inventor.Face>().OrderBy(fc => fc.Edges.Count).First();
                                oParentFaceEdges = oParentFace.Edges.OfType<Edge>().ToList();
                                int sourceFaceId = oParentFaceEdges.IndexOf(oNativeEdge);

                                oAltBody = oParentFace.get_AlternateBody(AlternateRepStatusEnum.kFinestAlternateRep);
                                oParentFaceEdges = oAltBody.Edges.OfType<Edge>().ToList();
                                Edge oAltEdge = oParentFaceEdges[sourceFaceId];

                                if (oAltEdge.Geometry is Inventor.BSplineCurve)
                                {
                                    edgeProfile = oAltEdge.Geometry as Inventor.BSplineCurve;
                                }
                            }
                            else if (InventorEdge.Geometry is Inventor.BSplineCurve)
                            {
                                // NativeObject gives the curve in the part's own coordinates,
                                // which matches the part Transformation applied later.
                                edgeProfile = (InventorEdge as EdgeProxy).NativeObject.Geometry as Inventor.BSplineCurve;
                            }

                            // Only an edge that produced a profile builds a feature. If none did,
                            // revolveFeature stays null and the face goes on to CreateFace.
                            if (edgeProfile != null)
                            {
                                revolveFeature = CreateRevolveFeature(InventorSurfaceBody, InventorFace, edgeProfile);

                                if (LambdaSpectApplication.GeneralSettings.BSaveGPURays || LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                                {
                                    GetFacets(InventorFace, revolveFeature);
                                    GetStrokes(InventorFace, revolveFeature);
                                }

                                part.Features.Add(revolveFeature);
                                break;
                            }
                        }

                        if (revolveFeature != null)
                        {
                            continue;
                        }
                    }
                    else if (InventorFace.Geometry is Inventor.Torus)
                    {
                        // Torus faces made by a revolve are re-described by the arc that was
                        // revolved. The arc is found directly from the sketch arc the face was
                        // made from or, when that query throws, by searching the revolve profile.
                        Arc2d torusProfileGeometry = null;
                        PlanarSketch planarSketch = null;

                        try
                        {
                            if (InventorFace.NativeObject._CreatedFromCurve is SketchArc)
                            {
                                SketchArc arc = InventorFace.NativeObject._CreatedFromCurve as SketchArc;

                                torusProfileGeometry = arc.Geometry;
                                planarSketch = arc.Parent as PlanarSketch;
                            }
                        }
                        catch
                        {
                            // Fallback search: a circular arc in the revolve profile whose
                            // |radius| matches the torus minor radius within this tolerance
                            // becomes the profile. If several arcs match, the last one wins,
                            // because the loop doesn't stop at a match.
                            double _TOL_RADIUS_EPS = 0.00001; //10µM tolerance
                            // search profile in parent face

                            try
                            {
                                if (InventorFace.NativeObject.CreatedByFeature is Inventor.RevolveFeature)
                                {
                                    Profile profile = (InventorFace.NativeObject.CreatedByFeature as Inventor.RevolveFeature).Profile;
                                    
                                    foreach (ProfilePath path in profile)
                                    {
                                        foreach (ProfileEntity item in path)
                                        {
                                            if (item.CurveType == Curve2dTypeEnum.kCircularArcCurve2d)
                                            {
                                                // this is our arc
                                                if (Math.Abs(Math.Abs((item.Curve as Arc2d).Radius) - Math.Abs((InventorFace.Geometry as Inventor.Torus).MinorRadius)) < _TOL_RADIUS_EPS)
                                                {
                                                    torusProfileGeometry = item.Curve as Arc2d;
                                                    planarSketch = profile.Parent as PlanarSketch;
                                                }
                                                else
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // nothing to do
                            }
                        }

                        // Both the arc and its sketch are needed, because GetAlternateForm maps
                        // the arc's poles from sketch to model space.
                        if (torusProfileGeometry != null && planarSketch != null)
                        {
                            BSplineCurve bspline = GetAlternateForm(ref torusProfileGeometry, planarSketch);
                            RevolveFeature rev = CreateRevolveFeature(InventorSurfaceBody, InventorFace, bspline);
                            if (LambdaSpectApplication.GeneralSettings.BSaveGPURays || LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                            {
                                GetFacets(InventorFace, rev);
                                GetStrokes(InventorFace, rev);
                            }

                            part.Features.Add(rev);
                            continue;
                        }
                    }
                }
                // Reveal the intent in revolved parts
                else
                {
                    // A torus face not made by a revolve but bounded by exactly two circles is
                    // rebuilt as a revolve feature. The tube arc between the two circles becomes a
                    // quadratic B-spline profile turned around the torus axis.
                    if (InventorFace.Geometry is Inventor.Torus && InventorFace.Edges.Count == 2 && InventorFace.Edges.OfType<Edge>().All(edge => edge.Geometry is Inventor.Circle))
                    {
                        var origin = new double[3];
                        var axis = new double[3];
                        var circleAxis = new double[3];
                        var originLarge = new double[3];
                        var originSmall = new double[3];
                        var originSmallTwin = new double[3];

                        Inventor.Torus torusGeometry = InventorFace.Geometry as Inventor.Torus;
                        torusGeometry.GetTorusData(ref origin, ref axis, out var majorRadius, out var minorRadius);

                        // Any direction perpendicular to the axis works; it picks the half-plane
                        // in which the profile arc is built.
                        var radialDirection = GetPerpendicularVector(axis);
                        var sweepVector = FX64_Math.SetVectorLength(radialDirection, majorRadius);

                        (InventorFace.Edges[1].Geometry as Inventor.Circle).GetCircleData(ref originSmall, ref circleAxis, out var smallCircleRadius);
                        (InventorFace.Edges[2].Geometry as Inventor.Circle).GetCircleData(ref originSmallTwin, ref circleAxis, out var smallTwinCircleRadius);

                        // originLarge is the tube centre in that half-plane: the torus centre
                        // moved by the major radius. Each circle's centre, moved by its own radius
                        // in the same direction, gives the point where that circle crosses the
                        // half-plane.
                        originLarge = FX64_Math.TranslatePoint(origin, sweepVector);
                        originSmall = FX64_Math.TranslatePoint(originSmall, FX64_Math.SetVectorLength(radialDirection, smallCircleRadius));
                        originSmallTwin = FX64_Math.TranslatePoint(originSmallTwin, FX64_Math.SetVectorLength(radialDirection, smallTwinCircleRadius));

                        // Vectors from the tube centre to the two crossing points. The angle alpha
                        // between them is the sweep of the profile arc.
                        var startVector = FX64_Math.VectorTo(originLarge, originSmall);
                        var endVector = FX64_Math.VectorTo(originLarge, originSmallTwin);

                        var alpha = FX64_Math.AngleTo(startVector, endVector);

                        var inventorOrigin = InvApp.TransientGeometry.CreatePoint(originLarge[0], originLarge[1], originLarge[2]);
                        var inventorXAxis = InvApp.TransientGeometry.CreateVector(startVector[0], startVector[1], startVector[2]).AsUnitVector();

                        var zAxisVector = FX64_Math.CrossProduct(axis, radialDirection);
                        var inventorZAxis = InvApp.TransientGeometry.CreateVector(zAxisVector[0], zAxisVector[1], zAxisVector[2]).AsUnitVector();

                        // Trial arc with normal axis × radial direction, starting along
                        // startVector. AngleTo alone gives no sweep direction, so the arc's
                        // midpoint is tested against the face next.
                        Arc3d arc = InvApp.TransientGeometry.CreateArc3d(inventorOrigin, inventorZAxis, inventorXAxis, Math.Abs(minorRadius), 0, alpha);

                        arc.Evaluator.GetParamExtents(out var paramStart, out var paramEnd);
                        var paramMid = paramStart + paramEnd / 2;
                        double[] param = new double[1] { paramMid };

                        double[] point = new double[3];
                        arc.Evaluator.GetPointAtParam(ref param, ref point);

                        var midPoint = InvApp.TransientGeometry.CreatePoint(point[0], point[1], point[2]);

                        var checkPoint = InventorFace.GetClosestPointTo(midPoint);

                        // If the midpoint lies more than 1e-6 off the face, the arc swept the
                        // wrong way around the tube, so the normal is reversed and the arc
                        // rebuilt.
                        if (midPoint.DistanceTo(checkPoint) > 1E-06)
                        {
                            zAxisVector = FX64_Math.SetVectorLength(zAxisVector, -1d);
                            inventorZAxis = InvApp.TransientGeometry.CreateVector(zAxisVector[0], zAxisVector[1], zAxisVector[2]).AsUnitVector();

                            arc = InvApp.TransientGeometry.CreateArc3d(inventorOrigin, inventorZAxis, inventorXAxis, Math.Abs(minorRadius), 0, alpha);

                            arc.Evaluator.GetParamExtents(out paramStart, out paramEnd);
                            paramMid = paramStart + paramEnd / 2;
                            param = new double[1] { paramMid };

                            point = new double[3];
                            arc.Evaluator.GetPointAtParam(ref param, ref point);
                        }

                        // x points to the start crossing, z is the (possibly reversed) arc normal
                        // negated, and y completes the frame. Read row by row, TTMTrans has y, x
                        // and z as its first three columns. FX64_Math.TransformVector applies it
                        // to each 2D pole before the pole is shifted by the tube centre.
                        var x = FX64_Math.SetVectorLength(startVector, 1);
                        var z = FX64_Math.SetVectorLength(zAxisVector, -1);
                        var y = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(z, x), 1);

                        var TTMTrans = new double[] { y[0], x[0], z[0], 0, y[1], x[1], z[1], 0, y[2], x[2], z[2], 0, 0, 0, 0, 1 };
                        var origTrans = new double[] { originLarge[0], originLarge[1], originLarge[2] };

                        // The 2D arc has radius |minorRadius|, starts at π/2 and sweeps alpha.
                        // GetAlternateForm turns it into quadratic B-spline poles, which the frame
                        // then places in 3D.
                        var centralArc = InvApp.TransientGeometry.CreateArc2d(InvApp.TransientGeometry.CreatePoint2d(0, 0), Math.Abs(minorRadius), Math.PI / 2, alpha);
                        var poles = GetAlternateForm(ref centralArc);

                        var newPoleList = new List<double>();
                        foreach (var item in poles)
                        {
                            var poleCoord = new double[] { item.X, item.Y, 0 };
                            var newPole = FX64_Math.TransformVector(poleCoord, TTMTrans);
                            newPole = FX64_Math.TranslatePoint(newPole, origTrans);

                            newPoleList.AddRange(newPole);
                        }

                        // Order 3 matches the quadratic poles. NumPoles counts points, each stored
                        // as three coordinates.
                        var bspline = new BSplineCurve();
                        bspline.Poles = newPoleList.ToArray();
                        bspline.NumPoles = newPoleList.Count / 3;
                        bspline.Order = 3;

                        // The rotation axis is the torus axis, running one axis-vector length from
                        // the torus centre.
                        var revolveAxis = new LineSegment { StartPoint = origin, EndPoint = FX64_Math.TranslatePoint(origin, axis) };

                        var revolveFeature = CreateRevolveFeature(InventorSurfaceBody, InventorFace, bspline, revolveAxis);

                        part.Features.Add(revolveFeature);

                        continue;
                    }

                }

                // Every face not turned into a feature above is exported as a generic face.
                face = CreateFace(InventorFace);

                part.Faces.Add(face);
            }

            return part;
        }
        /// <summary>
        /// Returns FX64_Math.CrossProduct of the input with the first of the X, Y and Z unit axes
        /// that lies strictly between 45° and 135° from it; the result isn't normalized. For a
        /// nonzero input some axis always qualifies, since not all three components can reach √½ of
        /// its length. Example: (0, 0, 1) is 90° from X and gives (0, 1, 0).
        /// </summary>
        private static double[] GetPerpendicularVector(double[] inputVector)
        {
            double[] xVec = new double[3] { 1, 0, 0 };
            var angle = FX64_Math.AngleTo(inputVector, xVec);

            if (angle > Math.PI / 4 && angle < 3 * Math.PI / 4)
                return FX64_Math.CrossProduct(inputVector, xVec);

            xVec = new double[3] { 0, 1, 0 };
            angle = FX64_Math.AngleTo(inputVector, xVec);

            if (angle > Math.PI / 4 && angle < 3 * Math.PI / 4)
                return FX64_Math.CrossProduct(inputVector, xVec);

            xVec = new double[3] { 0, 0, 1 };
            angle = FX64_Math.AngleTo(inputVector, xVec);

            if (angle > Math.PI / 4 && angle < 3 * Math.PI / 4)
                return FX64_Math.CrossProduct(inputVector, xVec);

            throw new Exception("GetPerpendicularVector failed");
        }
        /// <summary>
        /// Tells whether the face carries a lens-array attribute: a front marker always counts, and
        /// a back marker counts only when bothSides is true.
        /// </summary>
        private static bool IsLensArrayFace(bool bothSides, FaceProxy face)
        {
            if (!face.NativeObject.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                return false;

            if (face.NativeObject.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["LensArrayRect_Front"])
                return true;

            if (bothSides && face.NativeObject.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["LensArrayRect_Back"])
                return true;

            return false;
        }
        /// <summary>
        /// Builds a revolve feature for a cone face whose profile is a sketch line. The profile is
        /// that line plus a unit-length closing line. The axis comes from the part's first revolve
        /// feature when its axis is a sketch line, otherwise it stays a default LineSegment.
        /// </summary>
        [Obsolete]
        private static RevolveFeature CreateConeAsRevolveFeature(SurfaceBodyProxy InventorSurfaceBody, FaceProxy face, SketchLineProxy profileLine)
        {
            RevolveFeature revolveFeature = new RevolveFeature();
            PartComponentDefinition partDef = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;
            Inventor.RevolveFeature revolve = partDef.Features.RevolveFeatures[1];
            revolveFeature.Profile = new List<CurveGeometry>();
            revolveFeature.IdAttribute = CreateIdAttribute(face);

            LineSegment lineSegment = new LineSegment();
            double[] startPoint = new double[3];
            double[] endPoint = new double[3];
            profileLine.NativeObject.StartSketchPoint.Geometry3d.GetPointData(ref startPoint);
            profileLine.NativeObject.EndSketchPoint.Geometry3d.GetPointData(ref endPoint);
            lineSegment.StartPoint = startPoint;
            lineSegment.EndPoint = endPoint;
            revolveFeature.Profile.Add(lineSegment);
            LineSegment revolveAxis = new LineSegment();
            if (revolve.AxisEntity is SketchLine)
            {
                revolveAxis = CreateLineSegment((revolve.AxisEntity as SketchLine).Geometry3d);
            }
            // Norm to x-Y plane
            double[] profileVec = FX64_Math.VectorTo(startPoint, endPoint);
            // profile × axis is normal to the plane holding both. Crossing the profile with that
            // normal gives a direction in the same plane, perpendicular to the profile. The
            // closing line runs one unit along it from the profile's end point.
            double[] axisVec = FX64_Math.VectorTo(revolveAxis.StartPoint, revolveAxis.EndPoint);
            double[] xVec = FX64_Math.CrossProduct(profileVec, axisVec);
            double[] yVec = FX64_Math.CrossProduct(profileVec, xVec);
            yVec = FX64_Math.SetVectorLength(yVec, 1);
            LineSegment closeLine = new LineSegment();
            closeLine.StartPoint = endPoint;
            closeLine.EndPoint = FX64_Math.TranslatePoint(endPoint, yVec);
            revolveFeature.Profile.Add(closeLine);
            revolveFeature.RotationAxis = revolveAxis;
            AttributeSet attSet = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? face.AttributeSets["FX64_Optic_Attributes"] : null;
            var occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

            OpticalProperties opticalProperties = new OpticalProperties();
            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                occAttributes["FX64_Material"].Value.ToString() != "-" &&
                occAttributes["FX64_Material"].Value.ToString() != "" &&
                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) ||
                    tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()) // Hack for Schott: Glasses with spaces at the end in OpticData!
                )
               )
            {
                opticalProperties.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }
            opticalProperties.Coating = CreateCoating(attSet);
            ((Feature)revolveFeature).OpticalProperties = opticalProperties;
            if (opticalProperties.Coating != null)
            {
                ((Feature)revolveFeature).PropagationMechanism = opticalProperties.Coating.PropagationMechanism;
            }
            else
            {
                ((Feature)revolveFeature).PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.Absorb;
            }

            return revolveFeature;
        }
        /// <summary>
        /// Reads the asphere definition from named part parameters: aperture, conic constant, base
        /// radius R0, and coefficients a1 to a8 in that array order. Values are converted with the
        /// invariant culture, and any missing name throws to the caller.
        /// </summary>
        private static AsphereFeature CreateAsphereFeature(FaceProxy face)
        {
            PartComponentDefinition partDef = face.ContainingOccurrence.Definition as PartComponentDefinition;
            AsphereFeature asphereFeature = new AsphereFeature();
            asphereFeature.ApertureRadius = Convert.ToDouble(partDef.Parameters["Aperture"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereFeature.Kappa = Convert.ToDouble(partDef.Parameters["ConicConstant"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereFeature.Radius = Convert.ToDouble(partDef.Parameters["R0"].Value, System.Globalization.CultureInfo.InvariantCulture);

            var asphereCoefficients = new double[8];

            asphereCoefficients[0] = Convert.ToDouble(partDef.Parameters["a1"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereCoefficients[1] = Convert.ToDouble(partDef.Parameters["a2"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereCoefficients[2] = Convert.ToDouble(partDef.Parameters["a3"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereCoefficients[3] = Convert.ToDouble(partDef.Parameters["a4"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereCoefficients[4] = Convert.ToDouble(partDef.Parameters["a5"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereCoefficients[5] = Convert.ToDouble(partDef.Parameters["a6"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereCoefficients[6] = Convert.ToDouble(partDef.Parameters["a7"].Value, System.Globalization.CultureInfo.InvariantCulture);
            asphereCoefficients[7] = Convert.ToDouble(partDef.Parameters["a8"].Value, System.Globalization.CultureInfo.InvariantCulture);

            asphereFeature.AsphereCoefficients = asphereCoefficients;

            AttributeSet attSet = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? face.AttributeSets["FX64_Optic_Attributes"] : null;
            var occAttributes = face.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? face.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

            OpticalProperties opticalProperties = new OpticalProperties();
            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                occAttributes["FX64_Material"].Value.ToString() != "-" &&
                occAttributes["FX64_Material"].Value.ToString() != "" &&
                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) ||
                tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()) // Hack for Schott: Glasses with spaces at the end in OpticData!
                )
               )
            {
                opticalProperties.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }
            opticalProperties.Coating = CreateCoating(attSet);
            ((Feature)asphereFeature).OpticalProperties = opticalProperties;
            if (opticalProperties.Coating != null)
            {
                ((Feature)asphereFeature).PropagationMechanism = opticalProperties.Coating.PropagationMechanism;
            }
            else
            {
                ((Feature)asphereFeature).PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.Absorb;
            }

            return asphereFeature;
        }

        /// <summary>
        /// Builds a revolve profile from an Inventor B-spline. Curves of order 3 or less go to the
        /// overload that keeps them as B-splines. Higher orders are approximated by straight
        /// segments at the configured LineSegmentTolerance.
        /// </summary>
        private static RevolveFeature CreateRevolveFeature(SurfaceBodyProxy InventorSurfaceBody, FaceProxy face, Inventor.BSplineCurve edgeProfile)
        {
            BSplineCurve convertedBspline = CreateBSplineCurve(edgeProfile);

            if (convertedBspline.Order > 3)
            {
                RevolveFeature revolveFeature = new RevolveFeature();
                PartComponentDefinition partDef = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;
                Inventor.RevolveFeature revolve = partDef.Features.RevolveFeatures[1];
                revolveFeature.Profile = new List<CurveGeometry>();
                revolveFeature.IdAttribute = CreateIdAttribute(face);

                Polyline3d EdgePolyline = InvApp.TransientGeometry.CreatePolyline3dFromCurve(edgeProfile, LambdaSpectApplication.GeneralSettings.LineSegmentTolerance);
                LineSegment lineSegment = null;
                double[] Points = new double[0];
                EdgePolyline.GetPoints(out Points);
                // PointCount points give PointCount − 1 segments. The flat array holds x, y, z per
                // point, so segment i joins points i − 1 and i; four points give three segments.
                for (int i = 1; i < EdgePolyline.PointCount; i++)
                {
                    lineSegment = new LineSegment();
                    lineSegment.StartPoint = new double[] { Points[(i - 1) * 3], Points[(i - 1) * 3 + 1], Points[(i - 1) * 3 + 2] };
                    lineSegment.EndPoint = new double[] { Points[i * 3], Points[i * 3 + 1], Points[i * 3 + 2] };
                    revolveFeature.Profile.Add(lineSegment);
                }

                LineSegment revolveAxis = new LineSegment();
                // The rotation axis comes from the part's first revolve feature; an axis that
                // isn't a sketch line leaves a default LineSegment.
                if (revolve.AxisEntity is SketchLine)
                {
                    revolveAxis = CreateLineSegment((revolve.AxisEntity as SketchLine).Geometry3d);
                }
                revolveFeature.RotationAxis = revolveAxis;

                AttributeSet attSet = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? face.AttributeSets["FX64_Optic_Attributes"] : null;
                var occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

                OpticalProperties opticalProperties = new OpticalProperties();
                if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                    occAttributes["FX64_Material"].Value.ToString() != "-" &&
                    occAttributes["FX64_Material"].Value.ToString() != "" &&
                    (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) ||
                     tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()) // Hack for Schott: Glasses with spaces at the end in OpticData!
                    )
                   )
                {
                    opticalProperties.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
                }
                opticalProperties.Coating = CreateCoating(attSet);
                ((Feature)revolveFeature).OpticalProperties = opticalProperties;
                if (opticalProperties.Coating != null)
                {
                    ((Feature)revolveFeature).PropagationMechanism = opticalProperties.Coating.PropagationMechanism;
                }
                else
                {
                    ((Feature)revolveFeature).PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.Absorb;
                }

                return revolveFeature;
            }
            else
            {
                return CreateRevolveFeature(InventorSurfaceBody, face, convertedBspline);
            }
        }
        /// <summary>
        /// Resolves the rotation axis from the part's first revolve feature and delegates to the
        /// overload that takes an explicit axis.
        /// </summary>
        private static RevolveFeature CreateRevolveFeature(SurfaceBodyProxy InventorSurfaceBody, FaceProxy face, BSplineCurve convertedBspline)
        {
            PartComponentDefinition partDef = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;
            Inventor.RevolveFeature revolve = partDef.Features.RevolveFeatures[1];
            LineSegment revolveAxis = new LineSegment();
            if (revolve.AxisEntity is SketchLine)
            {
                revolveAxis = CreateLineSegment((revolve.AxisEntity as SketchLine).Geometry3d);
            }
            return CreateRevolveFeature(InventorSurfaceBody, face, convertedBspline, revolveAxis);
        }
        /// <summary>
        /// Builds a revolve feature from a converted profile and an axis. Collinear runs of poles
        /// are collapsed first. If exactly three collinear poles remain, the profile is written as
        /// one line segment; otherwise it is written as the B-spline.
        /// </summary>
        private static RevolveFeature CreateRevolveFeature(SurfaceBodyProxy InventorSurfaceBody, FaceProxy face, BSplineCurve convertedBspline, LineSegment revolveAxis)
        {
            RevolveFeature revolveFeature = new RevolveFeature();
            PartComponentDefinition partDef = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;
            revolveFeature.Profile = new List<CurveGeometry>();
            revolveFeature.IdAttribute = CreateIdAttribute(face);

            // Remove superfluous geometry from degenerated tori with majorRadius == 0
            var poleList = convertedBspline.Poles.ToList();

            var isCone = false;

            var tol = 1e-4;

            // Walks the flat pole array two poles (six doubles) at a time, testing each triple of
            // consecutive poles. Example: poles P0..P4 with P0, P1, P2 collinear lose P1 and P2,
            // leaving P0, P3, P4, and the same i then tests the new triple.
            for (int i = 0; i < poleList.Count; i += 6)
            {
                // Stops once fewer than three poles remain from position i.
                if ((i + 9) > poleList.Count)
                {
                    break;
                }

                var v1 = new double[3] { poleList[i], poleList[i + 1], poleList[i + 2] };
                var v2 = new double[3] { poleList[i + 3], poleList[i + 4], poleList[i + 5] };
                var v3 = new double[3] { poleList[i + 6], poleList[i + 7], poleList[i + 8] };

                // The poles count as collinear when the directions P1 − P0 and P2 − P1 differ by
                // less than 1e-4 rad.
                if (FX64_Math.AngleTo(FX64_Math.VectorTo(v1, v2), FX64_Math.VectorTo(v2, v3)) < tol)
                {
                    // Exactly three collinear poles describe a straight profile, which revolves
                    // into a cone.
                    if (poleList.Count == 9)
                    {
                        isCone = true;
                        break;
                    }
                    else
                    {
                        poleList.RemoveRange(i + 3, 6);
                        i -= 6;
                    }
                }
            }

            // Single cone
            convertedBspline.Poles = poleList.ToArray();
            if (isCone)
            {
                var singlePole = new LineSegment();
                singlePole.GeometryType = GeometryDefinitions.Geometry.CurveTypesEnum.kLineSegmentCurve;
                // The line joins the first and third poles, the ends of the straight profile.
                singlePole.StartPoint = new double[] { poleList[0], poleList[1], poleList[2] };
                singlePole.EndPoint = new double[] { poleList[6], poleList[7], poleList[8] };

                revolveFeature.Profile.Add(singlePole);
            }
            // Profile as BSpline curve (conventional)
            else
            {
                revolveFeature.Profile.Add(convertedBspline);
            }

            revolveFeature.RotationAxis = revolveAxis;

            AttributeSet attSet = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? face.AttributeSets["FX64_Optic_Attributes"] : null;
            var occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

            OpticalProperties opticalProperties = new OpticalProperties();
            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                occAttributes["FX64_Material"].Value.ToString() != "-" &&
                occAttributes["FX64_Material"].Value.ToString() != "" &&
                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) ||
                 tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()) // Hack for Schott: Glasses with spaces at the end in OpticData!
                )
               )
            {
                opticalProperties.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }
            opticalProperties.Coating = CreateCoating(attSet);
            ((Feature)revolveFeature).OpticalProperties = opticalProperties;
            if (opticalProperties.Coating != null)
            {
                ((Feature)revolveFeature).PropagationMechanism = opticalProperties.Coating.PropagationMechanism;
            }
            else
            {
                ((Feature)revolveFeature).PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.Absorb;
            }

            return revolveFeature;
        }
        /// <summary>
        /// Converts a sketch arc into quadratic B-spline poles in model space. The sweep is split
        /// into num equal pieces, each under 120°. Each piece adds its start point on the circle
        /// and its control point, and the final end point closes the list, giving 2·num + 1 poles.
        /// Example: a sweep of π gives num = 2, two 90° pieces and five poles.
        /// </summary>
        private static BSplineCurve GetAlternateForm(ref Arc2d torusProfileGeometry, PlanarSketch planarSketch)
        {
            List<double> poles = new List<double>();

            double[] center = new double[2];
            torusProfileGeometry.GetArcData(ref center, out var radius, out var startAngle, out var sweepAngle);

            var centerX = center[0];
            var centerY = center[1];
            // Point at the start angle. Its distance from the centre is the radius magnitude, and
            // theta, its direction, is where the first piece starts.
            var endArc2dX = centerX + radius * Math.Cos(startAngle);
            var endArc2dY = centerY + radius * Math.Sin(startAngle);

            Point2d outputPoint2d2 = InvApp.TransientGeometry.CreatePoint2d(0, 0);
            Point outputPoint3d = InvApp.TransientGeometry.CreatePoint(0, 0, 0);

            // build the arcs
            int num = (int)(1.5 * sweepAngle / Math.PI + 1.0);

            double[] xval = new double[num * 2 + 1];
            double[] yval = new double[num * 2 + 1];
            double[] wval = new double[num * 2 + 1];

            // initialize centerX, centerY
            var distX = endArc2dX - centerX;
            var distY = endArc2dY - centerY;
            var distance = Math.Sqrt(distX * distX + distY * distY);

            var theta = Math.Atan2(distY, distX);

            // initialize dx, dy, w
            double dx = 0;
            double dy = 0;
            double w = 0;

            // increment is each piece's angle. CircleAsBezier returns the control point of a unit
            // arc from 0 to increment, which the loop rotates to each piece's start angle and
            // scales by the radius.
            var increment = sweepAngle / num;
            double c1 = Math.Cos(increment);

            CircleAsBezier(c1, 1, ref dx, ref dy, ref w);

            // Arc at Theta
            var arcAngle = theta;

            // Other Radius;
            double xtmp, ytmp, dxtmp, dytmp;
            double tmpCosAngle = 0;
            double tmpSinAngle = 0;

            int i;
            for (i = 0; i < num; i += 1)
            {
                tmpCosAngle = Math.Cos(arcAngle);
                tmpSinAngle = Math.Sin(arcAngle);

                xtmp = tmpCosAngle * distance + centerX;
                ytmp = tmpSinAngle * distance + centerY;

                // Rotates the unit control point (dx, dy) by the piece's start angle, then scales
                // and shifts it onto the real circle.
                dxtmp = (tmpCosAngle * dx - tmpSinAngle * dy) * distance + centerX;
                dytmp = (tmpCosAngle * dy + tmpSinAngle * dx) * distance + centerY;

                xval[2 * i] = xtmp;
                yval[2 * i] = ytmp;
                wval[2 * i] = 2;

                xval[2 * i + 1] = dxtmp;
                yval[2 * i + 1] = dytmp;
                wval[2 * i + 1] = w;

                arcAngle += increment;
            }
            tmpCosAngle = Math.Cos(arcAngle);
            tmpSinAngle = Math.Sin(arcAngle);

            // The final end point, at theta + sweepAngle, closes the pole list.
            xval[2 * num] = tmpCosAngle * distance + centerX;
            yval[2 * num] = tmpSinAngle * distance + centerY;
            wval[2 * num] = 0;

            for (i = 0; i < xval.Length; i++)
            {
                outputPoint2d2.X = xval[i];
                outputPoint2d2.Y = yval[i];

                // Sketch coordinates are mapped to model space one pole at a time through the
                // reused 2D point.
                outputPoint3d = planarSketch.SketchToModelSpace(outputPoint2d2);

                poles.Add(outputPoint3d.X);
                poles.Add(outputPoint3d.Y);
                poles.Add(outputPoint3d.Z);
            }

            // Only the poles, their count and order 3 are set on the result.
            return new BSplineCurve() { Poles = poles.ToArray(), NumPoles = poles.Count / 3, Order = 3 };
        }
        /// <summary>
        /// Builds the same poles as the sketch overload, but leaves them as 2D points for the
        /// caller to place in 3D.
        /// </summary>
        private static List<Point2d> GetAlternateForm(ref Arc2d torusProfileGeometry)
        {
            double[] center = new double[2];
            torusProfileGeometry.GetArcData(ref center, out var radius, out var startAngle, out var sweepAngle);

            var centerX = center[0];
            var centerY = center[1];
            var endArc2dX = centerX + radius * Math.Cos(startAngle);
            var endArc2dY = centerY + radius * Math.Sin(startAngle);

            Point2d p2 = InvApp.TransientGeometry.CreatePoint2d(0, 0);

            // build the arcs
            var poles = new List<Point2d>();
            int num = (int)(1.5 * sweepAngle / Math.PI + 1.0);

            double[] xval = new double[num * 2 + 1];
            double[] yval = new double[num * 2 + 1];
            double[] wval = new double[num * 2 + 1];

            // initialize centerX, centerY
            var distX = endArc2dX - centerX;
            var distY = endArc2dY - centerY;
            var distance = Math.Sqrt(distX * distX + distY * distY);

            var theta = Math.Atan2(distY, distX);

            // initialize dx, dy, w
            double dx = 0;
            double dy = 0;
            double w = 0;

            var increment = sweepAngle / num;
            double c1 = Math.Cos(increment);

            CircleAsBezier(c1, 1, ref dx, ref dy, ref w);

            // Arc at Theta
            var arcAngle = theta;

            // Other Radius;
            double xtmp, ytmp, dxtmp, dytmp;
            double tmpCosAngle = 0;
            double tmpSinAngle = 0;

            int i;
            for (i = 0; i < num; i += 1)
            {
                tmpCosAngle = Math.Cos(arcAngle);
                tmpSinAngle = Math.Sin(arcAngle);

                xtmp = tmpCosAngle * distance + centerX;
                ytmp = tmpSinAngle * distance + centerY;

                dxtmp = (tmpCosAngle * dx - tmpSinAngle * dy) * distance + centerX;
                dytmp = (tmpCosAngle * dy + tmpSinAngle * dx) * distance + centerY;

                xval[2 * i] = xtmp;
                yval[2 * i] = ytmp;
                wval[2 * i] = 2;

                xval[2 * i + 1] = dxtmp;
                yval[2 * i + 1] = dytmp;
                wval[2 * i + 1] = w;

                arcAngle += increment;
            }
            tmpCosAngle = Math.Cos(arcAngle);
            tmpSinAngle = Math.Sin(arcAngle);

            xval[2 * num] = tmpCosAngle * distance + centerX;
            yval[2 * num] = tmpSinAngle * distance + centerY;
            wval[2 * num] = 0;

            for (i = 0; i < xval.Length; i++)
            {
                p2 = InvApp.TransientGeometry.CreatePoint2d(xval[i], yval[i]);
                poles.Add(p2);
            }

            return poles;
        }
        /// <summary>
        /// Per-coordinate tolerance test; (0, 0) and (5e-11, 0) coincide, while (0, 0) and (1e-9,
        /// 0) don't.
        /// </summary>
        private static bool PointsCoincident(double x1, double y1, double x2, double y2)
        {
            return Math.Abs(x1 - x2) <= _TAU_EPS && Math.Abs(y1 - y2) <= _TAU_EPS;
        }

        /// <summary>
        /// Computes the middle control point (xb, yb) and weight w of a rational quadratic arc on
        /// the unit circle. The arc runs between the point at angle 0 and the point whose cosine is
        /// x0; callers pass x1 = 1. Example: x0 = cos 90° = 0 gives control point (1, 1) and w ≈
        /// 0.7071, which is cos 45°.
        /// </summary>
        private static void CircleAsBezier(double x0, double x1, ref double xb, ref double yb, ref double w)
        {
            double y0 = Math.Sqrt((double)((1 - x0) * (1 + x0)));
            double y1 = Math.Sqrt((double)((1 - x1) * (1 + x1)));

            // Intersection of the tangents at both end points; with x1 = 1 this is (1,
            // tan(increment/2)).
            xb = (y1 - y0) / (x0 * y1 - x1 * y0);
            yb = (x0 - x1) / (x0 * y1 - x1 * y0);

            // M is the chord midpoint and u runs from M to the control point. t solves |M + t·u| =
            // 1, which places the point on the unit circle, and w = t/(1 − t) is the weight that
            // makes the quadratic pass through that point.
            double mx = 0.5 * (x0 + x1);
            double my = 0.5 * (y0 + y1);

            double ux = xb - mx;
            double uy = yb - my;

            double d = ux * ux + uy * uy;

            double s = 2 * (ux * mx + uy * my) / d;

            double c = (mx * mx + my * my - 1) / d;

            double t = 0.5 * (-s + Math.Sqrt(s * s - 4 * c));

            w = t / (1 - t);
        }

        /// <summary>
        /// Builds a detector face from a sketch that holds an image. The image's boundary lines
        /// become the face boundaries, and their extents give the detector rectangle. The pixel
        /// size comes either from the settings or from the boundary lengths divided by the detector
        /// resolution.
        /// </summary>
        [Obsolete]
        internal static Face CreateDetectorFace(PlanarSketch DetectorSketch, ComponentOccurrence occ)
        {
            Face face = new Face();
            face.IdAttribute = CreateIdAttribute(occ);
            face.OpticalProperties = new OpticalProperties();
            face.OpticalProperties.Detector = new GeometryDefinitions.Detector();
            face.PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.Detector;
            face.Geometry = CreatePlane(DetectorSketch, occ);

            double gapX = 0;
            double gapY = 0;

            foreach (var g in DetectorSketch.SketchImages[1].BoundaryGeometry)
            {
                if (g is SketchLine)
                {
                    SketchLine boarder = g as SketchLine;

                    // The first horizontal boundary's length goes into gapY and the first vertical
                    // one's into gapX; the zero checks keep only the first match of each.
                    if (gapY == 0 && Math.Abs(boarder.StartSketchPoint.Geometry.Y - boarder.EndSketchPoint.Geometry.Y) < 0.00001)
                    {
                        gapY = boarder.StartSketchPoint.Geometry.DistanceTo(boarder.EndSketchPoint.Geometry);
                    }
                    if (gapX == 0 && Math.Abs(boarder.StartSketchPoint.Geometry.X - boarder.EndSketchPoint.Geometry.X) < 0.00001)
                    {
                        gapX = boarder.StartSketchPoint.Geometry.DistanceTo(boarder.EndSketchPoint.Geometry);
                    }

                    // Boundary end points are mapped from sketch to model space and rounded before
                    // being stored as line segments.
                    Point start = DetectorSketch.SketchToModelSpace(boarder.StartSketchPoint.Geometry);
                    Point end = DetectorSketch.SketchToModelSpace(boarder.EndSketchPoint.Geometry);
                    double[] startCoord = new double[0];
                    double[] endCoord = new double[0];
                    start.GetPointData(ref startCoord);
                    end.GetPointData(ref endCoord);

                    Geometry.Round(ref startCoord);
                    Geometry.Round(ref endCoord);

                    LineSegment boardLine = new LineSegment();
                    boardLine.StartPoint = startCoord;
                    boardLine.EndPoint = endCoord;
                    face.Boundaries.Add(boardLine);
                }
            }

            // Extents are taken in sketch coordinates over all boundary line ends.
            var allX = DetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.X, sl.EndSketchPoint.Geometry.X });
            var allY = DetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.Y, sl.EndSketchPoint.Geometry.Y });

            var extentsMaxX = allX.Max();
            Geometry.Round(ref extentsMaxX);
            face.OpticalProperties.Detector.ExtentsMaxX = extentsMaxX;
            var extentsMinX = allX.Min();
            Geometry.Round(ref extentsMinX);
            face.OpticalProperties.Detector.ExtentsMinX = extentsMinX;

            var extentsMaxY = allY.Max();
            Geometry.Round(ref extentsMaxY);
            face.OpticalProperties.Detector.ExtentsMaxY = extentsMaxY;
            var extentsMinY = allY.Min();
            Geometry.Round(ref extentsMinY);
            face.OpticalProperties.Detector.ExtentsMinY = extentsMinY;

            // The corners (minX, minY), (maxX, minY), (minX, maxY) and the centre are mapped to
            // model space and then through the occurrence transformation. The two edges leaving
            // the first corner give the unit rectangle vectors.
            Point2d p1 = InvApp.TransientGeometry.CreatePoint2d(face.OpticalProperties.Detector.ExtentsMinX, face.OpticalProperties.Detector.ExtentsMinY);
            Point2d p2 = InvApp.TransientGeometry.CreatePoint2d(face.OpticalProperties.Detector.ExtentsMaxX, face.OpticalProperties.Detector.ExtentsMinY);
            Point2d p3 = InvApp.TransientGeometry.CreatePoint2d(face.OpticalProperties.Detector.ExtentsMinX, face.OpticalProperties.Detector.ExtentsMaxY);
            Point2d p4 = InvApp.TransientGeometry.CreatePoint2d((face.OpticalProperties.Detector.ExtentsMinX + face.OpticalProperties.Detector.ExtentsMaxX) / 2, (face.OpticalProperties.Detector.ExtentsMinY + face.OpticalProperties.Detector.ExtentsMaxY) / 2);

            double[] p1_coords = new double[3];
            double[] p2_coords = new double[3];
            double[] p3_coords = new double[3];
            double[] p4_coords = new double[3];

            Point tempPoint;
            tempPoint = DetectorSketch.SketchToModelSpace(p1);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p1_coords);
            Geometry.Round(ref p1_coords);
            tempPoint = DetectorSketch.SketchToModelSpace(p2);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p2_coords);
            Geometry.Round(ref p2_coords);
            tempPoint = DetectorSketch.SketchToModelSpace(p3);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p3_coords);
            Geometry.Round(ref p3_coords);
            tempPoint = DetectorSketch.SketchToModelSpace(p4);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p4_coords);
            Geometry.Round(ref p4_coords);

            face.OpticalProperties.Detector.CenterPoint = p4_coords;
            face.OpticalProperties.Detector.RectangleVectorX = FX64_Math.SetVectorLength(FX64_Math.VectorTo(p1_coords, p2_coords), 1);
            face.OpticalProperties.Detector.RectangleVectorY = FX64_Math.SetVectorLength(FX64_Math.VectorTo(p1_coords, p3_coords), 1);

            // Fixed size uses the configured pixel counts. Otherwise each side's length is divided
            // by DetectorResolution and multiplied by 10; a length of 5 at resolution 0.5 gives
            // 100 pixels.
            if (LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
            {
                face.OpticalProperties.Detector.Height = LambdaSpectApplication.SimulationSettings.DetectorHeight;
                face.OpticalProperties.Detector.Width = LambdaSpectApplication.SimulationSettings.DetectorWidth;
            }
            else
            {
                face.OpticalProperties.Detector.Height = Convert.ToInt32(gapX / LambdaSpectApplication.SimulationSettings.DetectorResolution * 10);
                face.OpticalProperties.Detector.Width = Convert.ToInt32(gapY / LambdaSpectApplication.SimulationSettings.DetectorResolution * 10);
            }

            return face;
        }
        /// <summary>
        /// Fills the detector rectangle of existing optical properties from the sketch image, using
        /// the same extents and corner mapping as CreateDetectorFace. Pixel counts are left
        /// untouched.
        /// </summary>
        internal static void GetDetectorExtents(PlanarSketch inventorDetectorSketch, ComponentOccurrence occ, ref OpticalProperties detectorProperties)
        {
            var allX = inventorDetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.X, sl.EndSketchPoint.Geometry.X });
            var allY = inventorDetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.Y, sl.EndSketchPoint.Geometry.Y });

            var extentsMaxX = allX.Max();
            Geometry.Round(ref extentsMaxX);
            detectorProperties.Detector.ExtentsMaxX = extentsMaxX;
            var extentsMinX = allX.Min();
            Geometry.Round(ref extentsMinX);
            detectorProperties.Detector.ExtentsMinX = extentsMinX;

            var extentsMaxY = allY.Max();
            Geometry.Round(ref extentsMaxY);
            detectorProperties.Detector.ExtentsMaxY = extentsMaxY;
            var extentsMinY = allY.Min();
            Geometry.Round(ref extentsMinY);
            detectorProperties.Detector.ExtentsMinY = extentsMinY;

            Point2d p1 = InvApp.TransientGeometry.CreatePoint2d(detectorProperties.Detector.ExtentsMinX, detectorProperties.Detector.ExtentsMinY);
            Point2d p2 = InvApp.TransientGeometry.CreatePoint2d(detectorProperties.Detector.ExtentsMaxX, detectorProperties.Detector.ExtentsMinY);
            Point2d p3 = InvApp.TransientGeometry.CreatePoint2d(detectorProperties.Detector.ExtentsMinX, detectorProperties.Detector.ExtentsMaxY);
            Point2d p4 = InvApp.TransientGeometry.CreatePoint2d((detectorProperties.Detector.ExtentsMinX + detectorProperties.Detector.ExtentsMaxX) / 2, (detectorProperties.Detector.ExtentsMinY + detectorProperties.Detector.ExtentsMaxY) / 2);

            double[] p1_coords = new double[3];
            double[] p2_coords = new double[3];
            double[] p3_coords = new double[3];
            double[] p4_coords = new double[3];

            Point tempPoint;
            tempPoint = inventorDetectorSketch.SketchToModelSpace(p1);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p1_coords);
            Geometry.Round(ref p1_coords);
            tempPoint = inventorDetectorSketch.SketchToModelSpace(p2);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p2_coords);
            Geometry.Round(ref p2_coords);
            tempPoint = inventorDetectorSketch.SketchToModelSpace(p3);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p3_coords);
            Geometry.Round(ref p3_coords);
            tempPoint = inventorDetectorSketch.SketchToModelSpace(p4);
            tempPoint.TransformBy(occ.Transformation);
            tempPoint.GetPointData(ref p4_coords);
            Geometry.Round(ref p4_coords);

            detectorProperties.Detector.CenterPoint = p4_coords;
            detectorProperties.Detector.RectangleVectorX = FX64_Math.SetVectorLength(FX64_Math.VectorTo(p1_coords, p2_coords), 1);
            detectorProperties.Detector.RectangleVectorY = FX64_Math.SetVectorLength(FX64_Math.VectorTo(p1_coords, p3_coords), 1);
        }
        /// <summary>
        /// Exports a face as generic geometry with boundaries. Detector faces take the occurrence's
        /// ID, so all faces of one detector occurrence share an ID; other faces get their own.
        /// </summary>
        internal static Face CreateFace(FaceProxy InventorFace)
        {
            Face face = new Face();
            if (InventorFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && InventorFace.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightDetector_Name"])
            {
                face.IdAttribute = CreateIdAttribute((ComponentOccurrence)InventorFace.ContainingOccurrence);
            }
            else
            {
                face.IdAttribute = CreateIdAttribute(InventorFace);
            }

            // The occurrence passed here supplies the material and light-source attributes that
            // sit on the occurrence rather than on the face.
            face.OpticalProperties = CreateOpticalProperties(InventorFace, InventorFace.Parent.Parent as ComponentOccurrence);

            // Reading MySettings refreshes the mySettings field, which the facet and stroke checks
            // below read directly.
            face.PropagationMechanism = MySettings.PropagationMechanism;

            // Surface types not listed here leave Geometry unset, while their boundaries are still
            // exported.
            if (InventorFace.Geometry is Inventor.Plane)
            {
                face.Geometry = CreatePlane(InventorFace);
            }
            else if (InventorFace.Geometry is Inventor.Cylinder)
            {
                face.Geometry = CreateCylinder(InventorFace);
            }
            else if (InventorFace.Geometry is Inventor.EllipticalCylinder)
            {
                face.Geometry = CreateEllipticalCylinder(InventorFace);
            }
            else if (InventorFace.Geometry is Inventor.Cone)
            {
                face.Geometry = CreateCone(InventorFace);
            }
            else if (InventorFace.Geometry is Inventor.EllipticalCone)
            {
                face.Geometry = CreateEllipticalCone(InventorFace);
            }
            else if (InventorFace.Geometry is Inventor.Torus)
            {
                face.Geometry = CreateTorus(InventorFace);
            }
            else if (InventorFace.Geometry is Inventor.Sphere)
            {
                face.Geometry = CreateSphere(InventorFace);
            }
            else if (InventorFace.Geometry is BSplineSurface)
            {
                face.Geometry = CreateBSplineFace(InventorFace);
            }

            if (mySettings.BSaveGPURays || mySettings.BTriangleRaytracing)
            {
                GetFacets(InventorFace, face);
            }

            // Boundaries come from the native edges, in part coordinates. Unknown curve types are
            // skipped.
            foreach (Edge edge in InventorFace.NativeObject.Edges)
            {
                if (edge.GeometryType == CurveTypeEnum.kUnknownCurve)
                {
                    /* unknown curve */
                }
                else if (edge.GeometryType == CurveTypeEnum.kLineCurve)
                {
                    face.Boundaries.Add(CreateLine(edge));
                }
                else if (edge.GeometryType == CurveTypeEnum.kLineSegmentCurve)
                {
                    face.Boundaries.Add(CreateLineSegment(edge));
                }
                else if (edge.GeometryType == CurveTypeEnum.kCircleCurve)
                {
                    face.Boundaries.Add(CreateCircle(edge));
                }
                else if (edge.GeometryType == CurveTypeEnum.kCircularArcCurve)
                {
                    // Arcs are taken from the alternate body as quadratic B-splines when one
                    // exists there; otherwise the analytic arc is used.
                    if (CreateBSplineFromArc(edge, out var bspline))
                    {
                        face.Boundaries.Add(bspline);
                    }
                    else
                    {
                        face.Boundaries.Add(CreateCircularArc(edge));
                    }
                }
                else if (edge.GeometryType == CurveTypeEnum.kEllipseFullCurve)
                {
                    face.Boundaries.Add(CreateEllipseFull(edge));
                }
                else if (edge.GeometryType == CurveTypeEnum.kEllipticalArcCurve)
                {
                    if (CreateBSplineFromArc(edge, out BSplineCurve bspl))
                    {
                        face.Boundaries.Add(bspl);
                    }
                    else
                    {
                        face.Boundaries.Add(CreateEllipticalArc(edge));
                    }
                }
                else if (edge.GeometryType == CurveTypeEnum.kBSplineCurve)
                {
                    // A high-order spline edge may expand into several line segments, hence
                    // AddRange.
                    face.Boundaries.AddRange(CreateBSplineCurve(edge));
                }
                else if (edge.GeometryType == CurveTypeEnum.kPolylineCurve)
                {
                    face.Boundaries.Add(CreatePolyline(edge));
                }
            }

            if (mySettings.BSaveGPURays || mySettings.BTriangleRaytracing)
            {
                GetStrokes(InventorFace, face);
            }

            return face;
        }

        /// <summary>
        /// Returns a persistent ID stored on the face under FX64_Export/FX64_FaceID, creating a new
        /// GUID string when none exists. Because the attribute is written into the model, the same
        /// face keeps its ID across exports.
        /// </summary>
        private static string CreateIdAttribute(FaceProxy InventorFace)
        {
            if (!InventorFace.AttributeSets.NameIsUsed["FX64_Export"])
            {
                InventorFace.AttributeSets.Add("FX64_Export", false);
            }

            // A FX64_FaceID that isn't a string is deleted, so that a string one is created in its
            // place.
            if (InventorFace.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                if (!(InventorFace.AttributeSets["FX64_Export"]["FX64_FaceID"].ValueType == ValueTypeEnum.kStringType))
                {
                    InventorFace.AttributeSets["FX64_Export"]["FX64_FaceID"].Delete();
                }
            }

            if (!InventorFace.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                InventorFace.AttributeSets["FX64_Export"].Add("FX64_FaceID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
            }

            return InventorFace.AttributeSets["FX64_Export"]["FX64_FaceID"].Value.ToString();
        }
        /// <summary>
        /// Same persistent-ID scheme applied to an occurrence; used for light sources and detector
        /// faces.
        /// </summary>
        private static string CreateIdAttribute(ComponentOccurrence occ)
        {
            if (!occ.AttributeSets.NameIsUsed["FX64_Export"])
            {
                occ.AttributeSets.Add("FX64_Export", false);
            }

            if (occ.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                if (!(occ.AttributeSets["FX64_Export"]["FX64_FaceID"].ValueType == ValueTypeEnum.kStringType))
                {
                    occ.AttributeSets["FX64_Export"]["FX64_FaceID"].Delete();
                }
            }

            if (!occ.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                occ.AttributeSets["FX64_Export"].Add("FX64_FaceID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
            }

            return occ.AttributeSets["FX64_Export"]["FX64_FaceID"].Value.ToString();
        }
        /// <summary>
        /// Plane for a detector sketch. The normal comes from the sketch plane and is reversed. The
        /// absolute point and normal come from the occurrence's transformation, and that normal is
        /// reversed as well.
        /// </summary>
        internal static Plane CreatePlane(PlanarSketch inputSketch, ComponentOccurrence occ)
        {
            Plane plane = new Plane();
            double[] normal = new double[0];
            double[] rootPoint = new double[0];

            if (inputSketch != null && inputSketch.PlanarEntityGeometry != null)
            {
                inputSketch.PlanarEntityGeometry.GetPlaneData(ref rootPoint, ref normal);
                Geometry.Round(ref rootPoint);
                Geometry.Round(ref normal);

                plane.Normal = normal;
                plane.RootPoint = rootPoint;
            }
            double[] sketchOriginCoords = new double[3];
            double[] sketchXAxisCoords = new double[3];

            Point sketchOrigin;
            Vector sketchXAxis, dTemp1, dTemp2;
            // GetCoordinateSystem returns the origin and the X, Y and Z axes in that order, so
            // sketchXAxis receives the Z axis.
            occ.Transformation.GetCoordinateSystem(out sketchOrigin, out dTemp1, out dTemp2, out sketchXAxis);

            sketchOrigin.GetPointData(ref sketchOriginCoords);
            sketchXAxis.GetVectorData(ref sketchXAxisCoords);

            Geometry.Round(ref sketchOriginCoords);
            Geometry.Round(ref sketchXAxisCoords);

            plane.PointOnFace = sketchOriginCoords;
            plane.Normal_Absolute = sketchXAxisCoords;

            plane.Normal = FX64_Math.SetVectorLength(normal, -1);
            plane.Normal_Absolute = FX64_Math.SetVectorLength(sketchXAxisCoords, -1);

            return plane;
        }

        /// <summary>
        /// Plane from a face. Root point and normal come from the native surface in part
        /// coordinates, with the normal taken from the face evaluator so it follows the face's
        /// orientation. PointOnFace and Normal_Absolute come from the proxy, in assembly
        /// coordinates.
        /// </summary>
        internal static Plane CreatePlane(FaceProxy Face)
        {
            Plane plane = new Plane();
            double[] normal = new double[0];
            double[] rootPoint = new double[0];

            Inventor.Plane inventorPlane = Face.NativeObject.Geometry as Inventor.Plane;

            if (inventorPlane != null)
            {
                inventorPlane.GetPlaneData(ref rootPoint, ref normal);

                // The plane's own normal is replaced by the evaluator normal at the native point
                // on the face.
                if (Face != null)
                {
                    double[] coords = new double[3];
                    Face.NativeObject.PointOnFace.GetPointData(ref coords);
                    Face.NativeObject.Evaluator.GetNormalAtPoint(ref coords, ref normal);
                }

                Geometry.Round(ref rootPoint);
                Geometry.Round(ref normal);

                plane.Normal = normal;
                plane.RootPoint = rootPoint;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                // The point is cloned before GetNormalAtPoint receives the original by ref, so the
                // rounded copy keeps the point as it was read.
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                plane.PointOnFace = pointOnFaceRounded;
                plane.Normal_Absolute = normalAbsolute;
            }
            return plane;
        }

        /// <summary>
        /// Same pattern as CreatePlane: analytic data from the native surface, rounded, plus a
        /// rounded point and normal from the proxy. If the surface isn't a cylinder, the cast gives
        /// null and the analytic fields keep their defaults.
        /// </summary>
        internal static Cylinder CreateCylinder(FaceProxy Face)
        {
            Inventor.Cylinder inventorCylinder = Face.NativeObject.Geometry as Inventor.Cylinder;

            Cylinder cylinder = new Cylinder();
            double[] basePoint = new double[0];
            double[] axisVector = new double[0];
            double radius = 0;

            if (inventorCylinder != null)
            {
                inventorCylinder.GetCylinderData(ref basePoint, ref axisVector, out radius);

                Geometry.Round(ref basePoint);
                Geometry.Round(ref axisVector);
                Geometry.Round(ref radius);

                cylinder.BasePoint = basePoint;
                cylinder.AxisVector = axisVector;
                cylinder.Radius = radius;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                cylinder.PointOnFace = pointOnFaceRounded;
                cylinder.Normal_Absolute = normalAbsolute;
            }

            return cylinder;
        }
        /// <summary>
        /// Elliptical cylinder data copied rounded, including the major axis and the minor/major
        /// ratio, followed by the proxy point and normal.
        /// </summary>
        internal static EllipticalCylinder CreateEllipticalCylinder(FaceProxy Face)
        {
            Inventor.EllipticalCylinder inventorEllipticalCylinder = Face.NativeObject.Geometry as Inventor.EllipticalCylinder;

            EllipticalCylinder ellipticalCylinder = new EllipticalCylinder();
            double[] basePoint = new double[0];
            double[] axisVector = new double[0];
            double[] majorAxis = new double[0];
            double minorMajorRatio = 0;

            if (inventorEllipticalCylinder != null)
            {
                inventorEllipticalCylinder.GetEllipticalCylinderData(ref basePoint, ref axisVector, ref majorAxis, out minorMajorRatio);

                Geometry.Round(ref basePoint);
                Geometry.Round(ref axisVector);
                Geometry.Round(ref majorAxis);
                Geometry.Round(ref minorMajorRatio);

                ellipticalCylinder.BasePoint = basePoint;
                ellipticalCylinder.AxisVector = axisVector;
                ellipticalCylinder.MajorAxis = majorAxis;
                ellipticalCylinder.MinorMajorRatio = minorMajorRatio;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                ellipticalCylinder.PointOnFace = pointOnFaceRounded;
                ellipticalCylinder.Normal_Absolute = normalAbsolute;
            }

            return ellipticalCylinder;
        }
        /// <summary>
        /// Cone data from the native surface; the axis vector and the expanding flag are passed on
        /// as read, while base point, radius and half angle are rounded.
        /// </summary>
        internal static Cone CreateCone(FaceProxy Face)
        {
            Inventor.Cone inventorCone = Face.NativeObject.Geometry as Inventor.Cone;

            GeometryDefinitions.Cone cone = new GeometryDefinitions.Cone();
            double[] basePoint = new double[0];
            double[] axisVector = new double[0];
            double radius = 0;
            double halfAngle = 0;
            bool isExpanding = true;

            if (inventorCone != null)
            {
                inventorCone.GetConeData(ref basePoint, ref axisVector, out radius, out halfAngle, out isExpanding);

                Geometry.Round(ref basePoint);
                Geometry.Round(ref radius);
                Geometry.Round(ref halfAngle);

                cone.AxisVector = axisVector;
                cone.BasePoint = basePoint;
                cone.HalfAngle = halfAngle;
                cone.IsExpanding = isExpanding;
                cone.Radius = radius;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                cone.PointOnFace = pointOnFaceRounded;
                cone.Normal_Absolute = normalAbsolute;
            }

            return cone;
        }
        /// <summary>
        /// Elliptical cone data copied rounded, including major axis, ratio and half angle,
        /// followed by the proxy point and normal.
        /// </summary>
        internal static EllipticalCone CreateEllipticalCone(FaceProxy Face)
        {
            Inventor.EllipticalCone inventorEllipticalCone = Face.NativeObject.Geometry as Inventor.EllipticalCone;

            EllipticalCone ellipticalCone = new EllipticalCone();
            double[] basePoint = new double[0];
            double[] axisVector = new double[0];
            double[] majorAxis = new double[0];
            double minorMajorRatio = 0;
            double halfAngle = 0;
            bool isExpanding = true;

            if (inventorEllipticalCone != null)
            {
                inventorEllipticalCone.GetEllipticalConeData(ref basePoint, ref axisVector, ref majorAxis, out minorMajorRatio, out halfAngle, out isExpanding);

                Geometry.Round(ref basePoint);
                Geometry.Round(ref axisVector);
                Geometry.Round(ref majorAxis);
                Geometry.Round(ref minorMajorRatio);
                Geometry.Round(ref halfAngle);


                ellipticalCone.AxisVector = axisVector;
                ellipticalCone.BasePoint = basePoint;
                ellipticalCone.HalfAngle = halfAngle;
                ellipticalCone.IsExpanding = isExpanding;
                ellipticalCone.MajorAxis = majorAxis;
                ellipticalCone.MinorMajorRatio = minorMajorRatio;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                ellipticalCone.PointOnFace = pointOnFaceRounded;
                ellipticalCone.Normal_Absolute = normalAbsolute;
            }

            return ellipticalCone;
        }
        /// <summary>
        /// Torus centre, axis and both radii copied rounded, followed by the proxy point and
        /// normal.
        /// </summary>
        internal static GeometryDefinitions.Torus CreateTorus(FaceProxy Face)
        {
            Inventor.Torus inventorTorus = Face.NativeObject.Geometry as Inventor.Torus;

            GeometryDefinitions.Torus torus = new GeometryDefinitions.Torus();
            double[] centerPoint = new double[0];
            double[] axisVector = new double[0];
            double majorRadius = 0;
            double minorRadius = 0;

            if (inventorTorus != null)
            {
                inventorTorus.GetTorusData(ref centerPoint, ref axisVector, out majorRadius, out minorRadius);

                Geometry.Round(ref centerPoint);
                Geometry.Round(ref axisVector);
                Geometry.Round(ref majorRadius);
                Geometry.Round(ref minorRadius);

                torus.AxisVector = axisVector;
                torus.CenterPoint = centerPoint;
                torus.MajorRadius = majorRadius;
                torus.MinorRadius = minorRadius;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                torus.PointOnFace = pointOnFaceRounded;
                torus.Normal_Absolute = normalAbsolute;
            }

            return torus;
        }
        /// <summary>
        /// Sphere centre and radius copied rounded, followed by the proxy point and normal.
        /// </summary>
        internal static Sphere CreateSphere(FaceProxy Face)
        {
            Inventor.Sphere inventorSphere = Face.NativeObject.Geometry as Inventor.Sphere;

            Sphere sphere = new Sphere();
            double[] centerPoint = new double[0];
            double radius = 0;

            if (inventorSphere != null)
            {
                inventorSphere.GetSphereData(ref centerPoint, out radius);

                Geometry.Round(ref centerPoint);
                Geometry.Round(ref radius);

                sphere.CenterPoint = centerPoint;
                sphere.Radius = radius;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                sphere.PointOnFace = pointOnFaceRounded;
                sphere.Normal_Absolute = normalAbsolute;
            }

            return sphere;
        }
        /// <summary>
        /// B-spline surface: the poles, both knot vectors and the weights are copied rounded; order
        /// and pole counts aren't set here.
        /// </summary>
        internal static BSplineFace CreateBSplineFace(FaceProxy Face)
        {
            Inventor.BSplineSurface inventorBSpline = Face.NativeObject.Geometry as Inventor.BSplineSurface;

            BSplineFace bSpline = new BSplineFace();
            double[] poles = new double[0];
            double[] knotsU = new double[0];
            double[] knotsV = new double[0];
            double[] weights = new double[0];

            if (inventorBSpline != null)
            {
                inventorBSpline.GetBSplineData(ref poles, ref knotsU, ref knotsV, ref weights);
                Geometry.Round(ref poles);
                Geometry.Round(ref knotsU);
                Geometry.Round(ref knotsV);
                Geometry.Round(ref weights);

                bSpline.KnotsU = knotsU;
                bSpline.KnotsV = knotsV;
                bSpline.Poles = poles;
                bSpline.Weights = weights;
            }

            if (Face != null)
            {
                double[] pointOnFace = new double[3];
                double[] normalAbsolute = new double[3];

                Face.PointOnFace.GetPointData(ref pointOnFace);
                double[] pointOnFaceRounded = (double[])pointOnFace.Clone();
                Face.Evaluator.GetNormalAtPoint(ref pointOnFace, ref normalAbsolute);

                Geometry.Round(ref pointOnFaceRounded);
                Geometry.Round(ref normalAbsolute);

                bSpline.PointOnFace = pointOnFaceRounded;
                bSpline.Normal_Absolute = normalAbsolute;
            }

            return bSpline;
        }

        /// <summary>
        /// Each Edge overload casts the edge geometry to the expected type. A mismatched type gives
        /// null, and the result then keeps its default values.
        /// </summary>
        internal static Line CreateLine(Edge Edge)
        {
            return CreateLine(Edge.Geometry as Inventor.Line);
        }
        internal static Line CreateLine(Inventor.Line inputLine)
        {
            Line line = new Line();

            double[] rootPoint = new double[0];
            double[] direction = new double[0];

            if (inputLine != null)
            {
                inputLine.GetLineData(ref rootPoint, ref direction);
                Geometry.Round(ref rootPoint);
                Geometry.Round(ref direction);

                line.RootPoint = rootPoint;
                line.Direction = direction;
            }

            return line;
        }
        internal static LineSegment CreateLineSegment(Edge Edge)
        {
            return CreateLineSegment(Edge.Geometry as Inventor.LineSegment);
        }
        internal static LineSegment CreateLineSegment(Inventor.LineSegment inputLineSegment)
        {
            LineSegment lineSegment = new LineSegment();
            double[] startPoint = new double[0];
            double[] endPoint = new double[0];

            if (inputLineSegment != null)
            {
                inputLineSegment.GetLineSegmentData(ref startPoint, ref endPoint);
                Geometry.Round(ref startPoint);
                Geometry.Round(ref endPoint);

                lineSegment.StartPoint = startPoint;
                lineSegment.EndPoint = endPoint;
            }

            return lineSegment;
        }
        internal static Circle CreateCircle(Edge Edge)
        {
            return CreateCircle(Edge.Geometry as Inventor.Circle);
        }
        internal static Circle CreateCircle(Inventor.Circle inputCircle)
        {
            Circle circle = new Circle();
            double[] center = new double[0];
            double[] axisVector = new double[0];
            double radius = 0;

            if (inputCircle != null)
            {
                inputCircle.GetCircleData(ref center, ref axisVector, out radius);
                Geometry.Round(ref center);
                Geometry.Round(ref axisVector);
                Geometry.Round(ref radius);

                circle.AxisVector = axisVector;
                circle.Center = center;
                circle.Radius = radius;
            }

            return circle;
        }
        internal static CircularArc CreateCircularArc(Edge Edge)
        {
            return CreateCircularArc(Edge.Geometry as Inventor.Arc3d);
        }
        /// <summary>
        /// Copies the arc's defining data together with its rounded start and end points.
        /// </summary>
        internal static CircularArc CreateCircularArc(Inventor.Arc3d inputArc)
        {
            CircularArc circularArc = new CircularArc();
            double[] center = new double[0];
            double[] axisVector = new double[0];
            double[] refVector = new double[0];
            double radius = 0;
            double startAngle = 0;
            double sweepAngle = 0;
            double[] startPoint = new double[0];
            double[] endPoint = new double[0];

            if (inputArc != null)
            {
                inputArc.GetArcData(ref center, ref axisVector, ref refVector, out radius, out startAngle, out sweepAngle);

                Geometry.Round(ref center);
                Geometry.Round(ref axisVector);
                Geometry.Round(ref refVector);
                Geometry.Round(ref radius);
                Geometry.Round(ref startAngle);
                Geometry.Round(ref sweepAngle);

                // Start and end points are read from the curve itself rather than derived from the
                // angles.
                inputArc.StartPoint.GetPointData(ref startPoint);
                Geometry.Round(ref startPoint);

                inputArc.EndPoint.GetPointData(ref endPoint);
                Geometry.Round(ref endPoint);

                circularArc.AxisVector = axisVector;
                circularArc.Center = center;
                circularArc.Radius = radius;
                circularArc.RefVector = refVector;
                circularArc.StartAngle = startAngle;
                circularArc.SweepAngle = sweepAngle;
                circularArc.StartPoint = startPoint;
                circularArc.EndPoint = endPoint;
            }

            return circularArc;
        }
        internal static EllipseFull CreateEllipseFull(Edge Edge)
        {
            return CreateEllipseFull(Edge.Geometry as Inventor.EllipseFull);
        }
        internal static EllipseFull CreateEllipseFull(Inventor.EllipseFull inputEllipse)
        {
            EllipseFull ellipseFull = new EllipseFull();
            double[] center = new double[0];
            double[] axisVector = new double[0];
            double[] majorAxis = new double[0];
            double minorMajorRatio = 0;

            if (inputEllipse != null)
            {
                inputEllipse.GetEllipseFullData(ref center, ref axisVector, ref majorAxis, out minorMajorRatio);

                Geometry.Round(ref center);
                Geometry.Round(ref axisVector);
                Geometry.Round(ref majorAxis);
                Geometry.Round(ref minorMajorRatio);

                ellipseFull.Center = center;
                ellipseFull.AxisVector = axisVector;
                ellipseFull.MajorAxis = majorAxis;
                ellipseFull.MinorMajorRatio = minorMajorRatio;
            }

            return ellipseFull;
        }
        internal static EllipticalArc CreateEllipticalArc(Edge Edge)
        {
            return CreateEllipticalArc(Edge.Geometry as Inventor.EllipticalArc);
        }
        internal static EllipticalArc CreateEllipticalArc(Inventor.EllipticalArc inputEllipticalArc)
        {
            EllipticalArc ellipticalArc = new EllipticalArc();
            double[] center = new double[0];
            double[] majorAxis = new double[0];
            double[] minorAxis = new double[0];
            double majorRadius = 0;
            double minorRadius = 0;
            double startAngle = 0;
            double sweepAngle = 0;
            double[] startPoint = new double[0];
            double[] endPoint = new double[0];

            if (inputEllipticalArc != null)
            {
                inputEllipticalArc.GetEllipticalArcData(ref center, ref majorAxis, ref minorAxis, out majorRadius, out minorRadius, out startAngle, out sweepAngle);

                Geometry.Round(ref center);
                Geometry.Round(ref majorAxis);
                Geometry.Round(ref minorAxis);
                Geometry.Round(ref majorRadius);
                Geometry.Round(ref minorRadius);
                Geometry.Round(ref startAngle);
                Geometry.Round(ref sweepAngle);

                inputEllipticalArc.StartPoint.GetPointData(ref startPoint);
                Geometry.Round(ref startPoint);
                inputEllipticalArc.EndPoint.GetPointData(ref endPoint);
                Geometry.Round(ref endPoint);

                ellipticalArc.Center = center;
                ellipticalArc.MajorAxis = majorAxis;
                ellipticalArc.MajorRadius = majorRadius;
                ellipticalArc.MinorAxis = minorAxis;
                ellipticalArc.MinorRadius = minorRadius;
                ellipticalArc.StartAngle = startAngle;
                ellipticalArc.SweepAngle = sweepAngle;
                ellipticalArc.StartPoint = startPoint;
                ellipticalArc.EndPoint = endPoint;
            }

            return ellipticalArc;
        }
        /// <summary>
        /// Tries to express an arc edge as a quadratic B-spline taken from the finest alternate
        /// body of its simplest parent face, matching the edge by its position in the edge list.
        /// </summary>
        internal static bool CreateBSplineFromArc(Edge edge, out BSplineCurve bResult)
        {
            oParentFace = edge.Faces.OfType<Inventor.Face>().OrderBy(face => face.Edges.Count).First();
            oParentFaceEdges = oParentFace.Edges.OfType<Edge>().ToList();

            int sourceFaceId = oParentFaceEdges.IndexOf(edge);

            oAltBody = oParentFace.get_AlternateBody(AlternateRepStatusEnum.kFinestAlternateRep);
            oParentFaceEdges = oAltBody.Edges.OfType<Edge>().ToList();

            // An alternate body without edges yields no B-spline form, so the caller keeps the
            // analytic arc.
            if (oAltBody.Edges.Count == 0)
            {
                bResult = null;
                return false;
            }

            oAltEdge = oParentFaceEdges[sourceFaceId];

            if (oAltEdge.Geometry is Inventor.BSplineCurve)
            {
                bResult = CreateBSplineCurve(oAltEdge)[0] as BSplineCurve;

                // Poles hold three coordinates per pole, so an odd length means an odd pole count,
                // as piecewise quadratic arcs have (2k + 1 poles). Anything else is rejected.
                if (bResult.Order == 3 && bResult.Poles.Length % 2 == 1)
                {
                    return true;
                }
            }

            bResult = null;
            return false;
        }
        /// <summary>
        /// A converted spline of order above 3 is replaced by a polyline of line segments at
        /// LineSegmentTolerance; otherwise the converted spline is returned alone.
        /// </summary>
        internal static List<CurveGeometry> CreateBSplineCurve(Edge Edge)
        {
            var bspl = CreateBSplineCurve(Edge.Geometry as Inventor.BSplineCurve);

            if (bspl.Order > 3)
            {
                Polyline3d edgePolyline = InvApp.TransientGeometry.CreatePolyline3dFromCurve(Edge.Geometry, LambdaSpectApplication.GeneralSettings.LineSegmentTolerance);
                LineSegment lineSegment = null;
                double[] points = new double[0];
                edgePolyline.GetPoints(out points);

                var ls = new List<CurveGeometry>();

                for (int i = 1; i < edgePolyline.PointCount; i++)
                {
                    lineSegment = new LineSegment();
                    lineSegment.StartPoint = new double[] { points[(i - 1) * 3], points[(i - 1) * 3 + 1], points[(i - 1) * 3 + 2] };
                    lineSegment.EndPoint = new double[] { points[i * 3], points[i * 3 + 1], points[i * 3 + 2] };
                    ls.Add(lineSegment);
                }

                return ls;
            }
            else
            {
                return new List<CurveGeometry>() { bspl };
            }
        }
        /// <summary>
        /// Copies the rounded poles, knots and weights, then the spline's info: order, counts,
        /// rational, periodic, closed and planar flags, and the plane vector.
        /// </summary>
        internal static BSplineCurve CreateBSplineCurve(Inventor.BSplineCurve inputBSplineCurve)
        {
            BSplineCurve bSplineCurve = new BSplineCurve();
            double[] poles = new double[0];
            double[] knots = new double[0];
            double[] weights = new double[0];

            if (inputBSplineCurve != null)
            {
                inputBSplineCurve.GetBSplineData(ref poles, ref knots, ref weights);
                Geometry.Round(ref poles);
                Geometry.Round(ref knots);
                Geometry.Round(ref weights);

                bSplineCurve.Knots = knots;
                bSplineCurve.Poles = poles;
                bSplineCurve.Weights = weights;

                int order;
                int numPoles;
                int numKnots;
                bool isRational;
                bool isPeriodic;
                bool isClosed;
                bool isPlanar;
                double[] planeVector = new double[0];
                inputBSplineCurve.GetBSplineInfo(out order, out numPoles, out numKnots, out isRational, out isPeriodic, out isClosed, out isPlanar, ref planeVector);
                bSplineCurve.Order = order;
                bSplineCurve.NumPoles = numPoles;
                bSplineCurve.NumKnots = numKnots;
                bSplineCurve.IsRational = isRational;
                bSplineCurve.IsPeriodic = isPeriodic;
                bSplineCurve.IsClosed = isClosed;
                bSplineCurve.IsPlanar = isPlanar;
                bSplineCurve.PlaneVector = planeVector;
            }

            return bSplineCurve;
        }
        internal static Polyline CreatePolyline(Edge Edge)
        {
            return CreatePolyline(Edge.Geometry as Polyline3d);
        }
        internal static Polyline CreatePolyline(Polyline3d inputPolyline)
        {
            Polyline polyline = new Polyline();
            double[] points = new double[0];

            if (inputPolyline != null)
            {
                inputPolyline.GetPoints(out points);
                Geometry.Round(ref points);
                polyline.Points = points;
            }

            return polyline;
        }

        /// <summary>
        /// Collects a face's optical data from its own FX64_Optic_Attributes and its occurrence's:
        /// light source, material, coating, scattering and detector.
        /// </summary>
        internal static OpticalProperties CreateOpticalProperties(FaceProxy InventorFace, ComponentOccurrence containingOccurrence)
        {
            AttributeSet attSet = InventorFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? InventorFace.AttributeSets["FX64_Optic_Attributes"] : null;
            var occAttributes = containingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? containingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

            OpticalProperties opticalProperties = new OpticalProperties();

            // add a default value
            opticalProperties.LightSource = null;

            // Image and custom light faces need occurrence attributes and either no
            // FX64_LightSource_Checked flag or a true one. When a face carries both markers, the
            // custom source set next replaces the image source.
            if(attSet != null && occAttributes != null && attSet.NameIsUsed["FX64_LightSource_ImageFace"] && (!attSet.NameIsUsed["FX64_LightSource_Checked"] || Convert.ToBoolean(attSet["FX64_LightSource_Checked"].Value)))
            {
                opticalProperties.LightSource = CreateImageLightsource(containingOccurrence, InventorFace);
            }

            if (attSet != null && occAttributes != null && attSet.NameIsUsed["FX64_LightSource_LightFace"] && (!attSet.NameIsUsed["FX64_LightSource_Checked"] || Convert.ToBoolean(attSet["FX64_LightSource_Checked"].Value)))
            {
                opticalProperties.LightSource = CreateCustomLightsource(containingOccurrence, InventorFace);
            }

            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                occAttributes["FX64_Material"].Value.ToString() != "-" && 
                occAttributes["FX64_Material"].Value.ToString() != "" &&
                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) ||
                 tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()) // Hack for Schott: Glasses with spaces at the end in OpticData!
                )
               )
            {
                // 'Air' maps to MaterialID -1 rather than to a list index.
                if (occAttributes["FX64_Material"].Value.ToString().Trim() == "Air")
                    opticalProperties.MaterialID = -1;
                else
                    opticalProperties.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }

            // An explicit coating takes precedence. Without one, a face with MaterialID -1 gets a
            // Fresnel absorb coating.
            if (attSet != null && attSet.NameIsUsed["Coating"])
            {
                opticalProperties.Coating = CreateCoating(attSet);
                opticalProperties.Coating.PropagationMechanism = MySettings.PropagationMechanism;
            }
            else if (opticalProperties.MaterialID == -1)
            {
                opticalProperties.Coating = CreateAbsorbCoating();
            }

            if (attSet != null && attSet.NameIsUsed["ScatteringWeight"])
            {
                double ScatterValue = Convert.ToDouble(attSet["ScatteringWeight"].Value);

                opticalProperties.Scattering = ScatterValue;
            }

            if (attSet != null && attSet.NameIsUsed["FX64_LightDetector_Name"])
            {
                opticalProperties.Detector = new GeometryDefinitions.Detector();
                double height = 0;
                double width = 0;

                // Detector size is the face's parameter range, divided by InventorScaling.
                height = InventorFace.Evaluator.ParamRangeRect.MaxPoint.Y - InventorFace.Evaluator.ParamRangeRect.MinPoint.Y;
                height = height / InventorScaling;

                width = InventorFace.Evaluator.ParamRangeRect.MaxPoint.X - InventorFace.Evaluator.ParamRangeRect.MinPoint.X;
                width = width / InventorScaling;

                if (LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
                {
                    // Fixed size: a square face gets DetectorWidth on both sides. Otherwise the
                    // longer side gets DetectorWidth and the shorter side is scaled and truncated;
                    // width 4, height 2 and DetectorWidth 1000 give 1000 by 500.
                    if(Math.Abs(height - width) < 1e-09)
                    {
                        opticalProperties.Detector.Width = opticalProperties.Detector.Height = LambdaSpectApplication.SimulationSettings.DetectorWidth;
                    }
                    else
                    {
                        if( width > height )
                        {
                            opticalProperties.Detector.Width = LambdaSpectApplication.SimulationSettings.DetectorWidth;
                            opticalProperties.Detector.Height = (int)(LambdaSpectApplication.SimulationSettings.DetectorWidth * height / width);
                        }
                        else
                        {
                            opticalProperties.Detector.Height = LambdaSpectApplication.SimulationSettings.DetectorWidth;
                            opticalProperties.Detector.Width = (int)(LambdaSpectApplication.SimulationSettings.DetectorWidth * width / height);
                        }
                    }
                }
                else
                {
                    // Resolution mode: pixels = size / DetectorResolution × 10, clamped into
                    // 1..4096 with a warning dialog.
                    double targetHeight = height / LambdaSpectApplication.SimulationSettings.DetectorResolution * 10;
                    double targetWidth = width / LambdaSpectApplication.SimulationSettings.DetectorResolution * 10;

                    if (targetHeight < 1 || targetWidth < 1)
                    {
                        opticalProperties.Detector.Height = targetHeight < 1 ? 1 : Convert.ToInt32(targetHeight);
                        opticalProperties.Detector.Width = targetWidth < 1 ? 1 : Convert.ToInt32(targetWidth);

                        MessageBox.Show(InvMainFrame, "Selected Detector resolution is invalid within the context of this scene. The resulting image height/width would be less than 1 pixel. Detector height and/or width was set to 1 pixel instead!", "FX64 LambdaSpect Scene Translation", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                    else if (targetHeight > 4096 || targetWidth > 4096)
                    {
                        // Scales both sides by the same factor so the larger becomes 4096, which
                        // keeps the aspect ratio; 8192 by 2048 becomes 4096 by 1024.
                        var scale = targetHeight > targetWidth ? 4096 / targetHeight : 4096 / targetWidth;

                        opticalProperties.Detector.Height = (int)(targetHeight * scale);
                        opticalProperties.Detector.Width = (int)(targetWidth * scale);

                        MessageBox.Show(InvMainFrame, "Selected Detector resolution is invalid within the context of this scene. The resulting image height/width would be more than 4096 pixels. Detector image size was scaled to 4096 pixels height and/or width instead!", "FX64 LambdaSpect Scene Translation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    { 
                        opticalProperties.Detector.Height = Convert.ToInt32(targetHeight);
                        opticalProperties.Detector.Width = Convert.ToInt32(targetWidth);
                    }
                }

                // The rectangle geometry comes from the part's 'Detector' sketch. The coating is
                // then recreated from the face attributes and may be null.
                GetDetectorExtents((containingOccurrence.Definition as PartComponentDefinition).Sketches["Detector"], containingOccurrence, ref opticalProperties);

                opticalProperties.Coating = CreateCoating(attSet);
            }
            else
            {
                opticalProperties.Detector = null;
            }

            return opticalProperties;
        }
        /// <summary>
        /// Builds the custom light source for one sun disk: spectrum by name, ray positions from
        /// the distribution setting, angular distribution from the attribute, and rays from
        /// RayCountGPU (default 1000000). The caller sets the power.
        /// </summary>
        internal static LightSourceCustom CreateCustomLightsourceFromSunLightsource(ComponentOccurrence occ)
        {
            LightSourceCustom lightsourceCustom = new LightSourceCustom();

            // An unknown spectrum name falls back to the "Proxy Spectrum" without dispersion, else to spectrum 0.
            if (tempAsm.AllUsedSpectrums.Any(sp => sp.Name == occ.GetAttribute("FX64_LightSource_SpectrumName", "")))
            {
                lightsourceCustom.SpectrumID = tempAsm.AllUsedSpectrums.IndexOf(tempAsm.AllUsedSpectrums.First(sp => sp.Name == occ.GetAttribute<string>("FX64_LightSource_SpectrumName", "")));
            }
            else
            {
                lightsourceCustom.SpectrumID = Math.Max(0, tempAsm.AllUsedSpectrums.FindIndex(sp => sp.Name == "Proxy Spectrum"));
            }

            // Checking which ray distribution parameters we have to use
            switch (LambdaSpectApplication.GeneralSettings.Distribution)
            {
                // The grid and random settings map to their geometry enums; any other value falls
                // back to point distribution.
                case FX64_Beam.PointDistributionEnum.GridDistribution:
                    lightsourceCustom.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.GridDistribution;
                    break;
                case FX64_Beam.PointDistributionEnum.RandomDistribution:
                    lightsourceCustom.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.RandomDistribution1;
                    break;
                default:
                    lightsourceCustom.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PointDistribution;
                    break;
            }

            // A missing attribute means Lambertian; an unknown string leaves DistributionType as
            // constructed.
            string dirType = occ.GetAttribute<string>("FX64_LightSource_DirType", "LAMBERTIAN");
            if (dirType != null)
            {
                switch (dirType)
                {
                    case "ISOTROPIC":
                        lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Isotropic;
                        break;
                    case "LAMBERTIAN":
                        lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Lambertian;
                        break;
                    case "LASER_BEAM":
                        lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Beam;
                        break;
                    default:
                        break;
                }
            }

            // The deviation type is cast directly from the stored integer.
            lightsourceCustom.DeviationType = (GeometryDefinitions.LightSourceEnums.LightDeviationType)occ.GetAttribute<int>("FX64_LightSource_DeviationType", 0);
            lightsourceCustom.CosThetaMaxX = 1;
            lightsourceCustom.CosThetaMaxY = 1;
            
            // Deviation angles in degrees become the cosines of the cone half-angles; 10° gives
            // about 0.985.
            lightsourceCustom.CosThetaMaxX = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationX", 0) * Math.PI / 180);
            lightsourceCustom.CosThetaMaxY = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationY", 0) * Math.PI / 180);

            // Zero deviation on both axes (cosines exactly 1) overrides the distribution type with
            // Blinn.
            if (lightsourceCustom.CosThetaMaxX == 1 && lightsourceCustom.CosThetaMaxY == 1)
                lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Blinn;

            lightsourceCustom.RaysCount = (long)occ.GetAttribute<double>("RayCountGPU", 1000000);

            return lightsourceCustom;
        }
        /// <summary>
        /// Custom light source for a light face. It works like the sun variant, but power comes
        /// from FX64_LightSource_Intensity (default 100) and rays from FX64_LightSource_TotalRays
        /// (default 1).
        /// </summary>
        internal static LightSourceCustom CreateCustomLightsource(ComponentOccurrence occ, FaceProxy InventorFace)
        {
            LightSourceCustom lightsourceCustom = new LightSourceCustom();

            if (tempAsm.AllUsedSpectrums.Any(sp => sp.Name == occ.GetAttribute("FX64_LightSource_SpectrumName", "")))
            {
                lightsourceCustom.SpectrumID = tempAsm.AllUsedSpectrums.IndexOf(tempAsm.AllUsedSpectrums.First(sp => sp.Name == occ.GetAttribute<string>("FX64_LightSource_SpectrumName", "")));
            }
            else
            {
                lightsourceCustom.SpectrumID = Math.Max(0, tempAsm.AllUsedSpectrums.FindIndex(sp => sp.Name == "Proxy Spectrum"));
            }

            // The intensity is used directly as the source's power.
            lightsourceCustom.Power = occ.GetAttribute<double>("FX64_LightSource_Intensity", 100);
            // The total ray count is stored as a double and rounded to a 64-bit integer.
            lightsourceCustom.RaysCount = Convert.ToInt64(occ.GetAttribute<double>("FX64_LightSource_TotalRays", 1));

            // Checking which ray distribution parameters we have to use
            switch (LambdaSpectApplication.GeneralSettings.Distribution)
            {
                case FX64_Beam.PointDistributionEnum.GridDistribution:
                    lightsourceCustom.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.GridDistribution;
                    break;
                case FX64_Beam.PointDistributionEnum.RandomDistribution:
                    lightsourceCustom.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.RandomDistribution1;
                    break;
                default:
                    lightsourceCustom.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PointDistribution;
                    break;
            }

            string dirType = occ.GetAttribute<string>("FX64_LightSource_DirType", "LAMBERTIAN");
            if (dirType != null)
            {
                switch (dirType)
                {
                    case "ISOTROPIC":
                        lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Isotropic;
                        break;
                    case "LAMBERTIAN":
                        lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Lambertian;
                        break;
                    case "LASER_BEAM":
                        lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Beam;
                        break;
                    default:
                        break;
                }
            }

            lightsourceCustom.DeviationType = (GeometryDefinitions.LightSourceEnums.LightDeviationType)occ.GetAttribute<int>("FX64_LightSource_DeviationType", 0);
            lightsourceCustom.CosThetaMaxX = 1;
            lightsourceCustom.CosThetaMaxY = 1;
            
            lightsourceCustom.CosThetaMaxX = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationX", 0) * Math.PI / 180);
            lightsourceCustom.CosThetaMaxY = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationY", 0) * Math.PI / 180);

            if (lightsourceCustom.CosThetaMaxX == 1 && lightsourceCustom.CosThetaMaxY == 1)
                lightsourceCustom.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Blinn;

            return lightsourceCustom;
        }
        /// <summary>
        /// Image light source. It uses the 'Image Spectrum' if present, otherwise spectrum 0. The
        /// image path comes from the first image of the part's 'ImageLightsource' sketch.
        /// </summary>
        internal static LightSourceImage CreateImageLightsource(ComponentOccurrence occ, FaceProxy InventorFace)
        {
            LightSourceImage lightsourceImage = new LightSourceImage();
            lightsourceImage.SpectrumID = 0;
            if (tempAsm.AllUsedSpectrums.Any(sp => sp.Name == "Image Spectrum"))
            {
                lightsourceImage.SpectrumID = tempAsm.AllUsedSpectrums.IndexOf(tempAsm.AllUsedSpectrums.First(sp => sp.Name == "Image Spectrum"));
            }
            lightsourceImage.Power = occ.GetAttribute<double>("FX64_LightSource_Intensity", 100);

            string dirType = occ.GetAttribute<string>("FX64_LightSource_DirType", "LAMBERTIAN");
            if (dirType != null)
            {
                switch (dirType)
                {
                    case "ISOTROPIC":
                        lightsourceImage.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Isotropic;
                        break;
                    case "LAMBERTIAN":
                        lightsourceImage.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Lambertian;
                        break;
                    case "LASER_BEAM":
                        lightsourceImage.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Beam;
                        break;
                    default:
                        break;
                }
            }

            // RayMultiplier is stored as a double and rounded to an integer.
            lightsourceImage.RayMultiplier = Convert.ToInt32(occ.GetAttribute<double>("FX64_LightSource_RayMultiplier", 1));

            lightsourceImage.CosThetaMaxX = 1;
            lightsourceImage.CosThetaMaxY = 1;
            
            lightsourceImage.CosThetaMaxX = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_DeviationX", 0) * Math.PI / 180);
            lightsourceImage.CosThetaMaxY = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_DeviationY", 0) * Math.PI / 180);

            if (lightsourceImage.CosThetaMaxX == 1 && lightsourceImage.CosThetaMaxY == 1)
                lightsourceImage.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Blinn;


            string imageName = (occ.Definition as PartComponentDefinition).Sketches["ImageLightsource"].SketchImages[1].ReferencedFileDescriptor.FileDescriptor.FullFileName;
            lightsourceImage.Image = imageName;

            // The image file is opened to read its pixel size; a missing or unreadable file throws
            // to the caller.
            Size imageSize = System.Drawing.Image.FromFile(imageName).Size;

            // Ten rays per pixel times the multiplier; 640 × 480 with multiplier 2 gives 6144000.
            lightsourceImage.RayCount = imageSize.Width * imageSize.Height * 10 * lightsourceImage.RayMultiplier;


            return lightsourceImage;
        }
        /// <summary>
        /// Parses the Coating attribute; returns null when there is none.
        /// </summary>
        internal static Coating CreateCoating(AttributeSet sourceData)
        {
            if (sourceData == null || !sourceData.NameIsUsed["Coating"])
                return null;

            Coating coating = new Coating();

            try
            {
                coating.PropagationMechanism = MySettings.PropagationMechanism;

                String[] splitteddata = sourceData["Coating"].Value.ToString().Split(new string[] { ":", " " }, StringSplitOptions.None);

                if (splitteddata.Length == 9)
                {
                    coating.R = Convert.ToDouble(splitteddata[2]);
                    coating.T = Convert.ToDouble(splitteddata[5]);
                }
                else
                {
                    coating.T = coating.R = 0;
                }
            }
            catch
            {
                coating.T = coating.R = 0;
            }


            return coating;
        }
        /// <summary>
        /// Fully absorbing Fresnel coating with R and T zero, used for faces whose MaterialID is
        /// -1.
        /// </summary>
        private static Coating CreateAbsorbCoating()
        {
            Coating coating = new Coating();
            coating.PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.Absorb;
            coating.R = 0;
            coating.T = 0;
            coating.Type = GeometryDefinitions.Coating.CoatingTypeEnum.Fresnel;

            return coating;
        }

        /// <summary>
        /// Tessellates a face at DPolygonTolerance into the result's polygon count and its vertex,
        /// normal and index arrays.
        /// </summary>
        internal static void GetFacets(FaceProxy Face, IFacePolygons result)
        {
            existingTolerances = new double[0];
            vertexCoords = new double[0];
            normals = new double[0];
            vertexIndices = new int[0];
            Face.CalculateFacets(LambdaSpectApplication.GeneralSettings.DPolygonTolerance, out vertexCount, out facetCount, out vertexCoords, out normals, out vertexIndices);

            result.PolygonCount = facetCount;
            result.VertexCoords = vertexCoords;
            result.VertexNormals = normals;
            // Inventor facet indices are 1-based; subtracting 1 gives 0-based indices, so [1, 2,
            // 3] becomes [0, 1, 2].
            result.VertexIndices = vertexIndices.Select(index => index - 1).ToArray();

            existingTolerances = null;
        }
        /// <summary>
        /// Produces one stroke per edge loop. Each edge is turned into a polyline at
        /// LineSegmentTolerance and its points are appended as flat x, y, z values, so a vertex
        /// shared by two edges appears once for each. Unknown curves are skipped.
        /// </summary>
        internal static void GetStrokes(FaceProxy InventorFace, IEdgeloopStrokes result)
        {
            result.EdgeloopStrokes = new List<double[]>();

            List<double> stroke;

            Polyline3d polyline;
            double[] Points;
            foreach (EdgeLoop InventorEdgeLoop in InventorFace.EdgeLoops)
            {
                stroke = new List<double>();

                foreach (Edge edge in InventorEdgeLoop.Edges)
                {
                    if (edge.GeometryType == CurveTypeEnum.kUnknownCurve)
                    {
                        continue;
                    }
                    // Convert all other curves to polylines
                    else
                    {
                        // Every known curve type goes through the same polyline conversion, so
                        // straight edges and splines are handled alike.
                        polyline = InvApp.TransientGeometry.CreatePolyline3dFromCurve(edge.Geometry, LambdaSpectApplication.GeneralSettings.LineSegmentTolerance);
                        Points = new double[polyline.PointCount];
                        polyline.GetPoints(out Points);
                        stroke.AddRange(Points);
                    }
                }

                result.EdgeloopStrokes.Add(stroke.ToArray());
            }
        }

        #region IES Data
        /// <summary>
        /// Expands an IES distribution into a dense intensity grid, one sample per degree with the
        /// default counts. Type B data is mapped onto the grid, interpolated and then converted to
        /// type C angles; type C data is copied and its partial goniometer layouts mirrored. Gaps
        /// are interpolated, leftover cells set to 0 and the multiplier applied. The result has one
        /// row per vertical angle at index h + countH·v; other photometric types return null.
        /// </summary>
        internal static double[] FillLightsource(FX64_IES sourceData, int countV = 181, int countH = 361)
        {
            // fill whole intensity by -1 (means no value stored)
            double[] values = new double[countV * countH];
            double[,] grid;

            // -1 marks a cell with no measured value. InterpolateIES fills between such cells and
            // zeroes whatever is left.
            for (int x = 0; x < countH; x++)
            {
                for (int y = 0; y < countV; y++)
                {
                    values[y + countV * x] = -1;
                }
            }

            double d;
            bool positivX;
            List<double> lTemp1;
            List<List<double>> liData;
            List<double> dTemp1, dTemp2, dTemp3;
            bool fullData;

            double Vc, L;

            if (sourceData.Photometric_Type == FX64_IES.PhotometricType.TypeB)
            {
            // LBNL - Typ B - c = 0 .. 90
            for (int x = 0; x < countH; x++)
                {
                for (int y = 0; y < countV; y++)
                {
                    // Type B: horizontal columns strictly between 90 and 270 start at 0 instead of
                    // -1, so they count as measured zeros.
                    if (x > 90 && x < 270)
                    { values[y + countV * x] = 0; }

                }
            }

            // Convert B => C

            if (sourceData.HorizontalAngles.First() >= 0)
                positivX = true;
            else
                positivX = false;

            // Each measurement lands in row VerticalAngle + 90, which shifts B's -90..90 range to
            // 0..180, and in the column given by its horizontal angle truncated to an integer.
            for (int v = 0; v < sourceData.VerticalAngles.Count; v++)
                {
                    for (int h = 0; h < sourceData.HorizontalAngles.Count; h++)
                    {
                        d = sourceData.HorizontalAngles[h];
                        // Non-negative horizontal angles are stored at h and mirrored to 360 − h,
                        // so 30 also fills column 330.
                        if (positivX) // IES file has positive X angles
                        {
                            // TypeB : Y = v + 90 >= -90, extended to 360 degrees by symmetry along the Y axis; X = Hs [0, 90]
                            // TypeC : Y = h + 180 >= 180
                            values[(int)(sourceData.VerticalAngles[v] + 90) + countV * (int)(sourceData.HorizontalAngles[h])] = sourceData.CandelaValues[h][v];

                            // add same value on the opposite side because of Typ B symmetry
                            values[(int)(sourceData.VerticalAngles[v] + 90) + countV * (int)(360 - sourceData.HorizontalAngles[h])] = sourceData.CandelaValues[h][v];
                        }
                        else // IES file has negative X angles
                        {
                            // Negative angles wrap by +360, so −30 goes to column 330. Angle 0 is
                            // also copied to column 360, closing the circle.
                            d = sourceData.HorizontalAngles[h];
                            if (d < 0)
                                d = d + 360;
                            values[(int)(sourceData.VerticalAngles[v]+90) + countV * (int)(d)] = sourceData.CandelaValues[h][v];
                            if(d==0){
                                values[(int)(sourceData.VerticalAngles[v] + 90) + countV * 360] = sourceData.CandelaValues[h][v];
                            }
                        }
                        
                    }
                }
            
            // Interpolating here fills the type B grid before it is resampled into type C
            // positions.
            InterpolateIES(ref values, countH, countV);

            // sourceData is overwritten in place with the full grid: vertical angles 0..countV−1,
            // horizontal angles 0..countH−1, and one list of candela values per horizontal angle.
            sourceData.CandelaValues = new List<List<double>>();
            sourceData.HorizontalAngles = new List<double>();
            sourceData.VerticalAngles = new List<double>();

            for (int x = 0; x < countV; x++)
                {
                    sourceData.VerticalAngles.Add(x);
                }

            for (int x = 0; x < countH; x++)
            {
                lTemp1 = new List<double>();
                sourceData.HorizontalAngles.Add(x);
                for (int y = 0; y < countV; y++)
                {
                    
                    lTemp1.Add(values[y + countV * x]);
                }

                sourceData.CandelaValues.Add(lTemp1);
             }


                // COVERT TO TYPE C
                liData = new List<List<double>>();
                // liData is a fresh countH by countV table of -1 that receives the values at their
                // type C positions.
                dTemp1 = new List<double>();
                dTemp2 = new List<double>();

                for (int x = 0; x < countV; x++)
                {                    
                    dTemp2.Add(x);                    
                }

                for (int x = 0; x < countH; x++)
                {                    
                    dTemp3 = new List<double>();
                    dTemp1.Add(x);
                    for (int y = 0; y < countV; y++)
                    {
                        
                        if (x <= 90)
                        { dTemp3.Add(-1); }
                        else
                        { dTemp3.Add(-1); }

                    }
                    liData.Add(dTemp3);
                }

                // fullData holds when the horizontal angles span only 0..90; each value is then
                // also written at the mirrored horizontal angle.
                if (sourceData.HorizontalAngles.First() >= 0 && sourceData.HorizontalAngles.Last() <= 90)
                {
                    fullData = true;
                }
                else
                {
                    fullData = false;
                }
                
                for (int v = 0; v < sourceData.VerticalAngles.Count; v++)
                {
                    for (int h = 0; h < sourceData.HorizontalAngles.Count; h++)
                    {                       
                        // Each grid cell is converted with its negated vertical index and its
                        // horizontal index, and the results are rounded to whole degrees to
                        // address liData.
                        ConvertCoordsTypeBtoTypeC(-(sourceData.VerticalAngles[v]), sourceData.HorizontalAngles[h], out Vc, out L);

                        liData[(int)Math.Round(L)][(int)Math.Round(Vc)] = sourceData.CandelaValues[h][v];
                        // L = 0 is duplicated at 360 so that both ends of the horizontal range
                        // carry the value.
                        if (L == 0)
                        {
                            L = 360; 
                            liData[(int)Math.Round(L)][(int)Math.Round(Vc)] = sourceData.CandelaValues[h][v];
                        }
                      

                          // Rows only for a fixed mounting position, luminaire or ceiling mount (X axis symmetry)
                       if(fullData)
                        { 
                            ConvertCoordsTypeBtoTypeC(-(sourceData.VerticalAngles[v]), (-sourceData.HorizontalAngles[h]), out Vc, out L);
                            liData[(int)Math.Round(L)][(int)Math.Round(Vc)] = sourceData.CandelaValues[h][v];
                            if (L == 0)
                            {
                                L = 360;
                                liData[(int)Math.Round(L)][(int)Math.Round(Vc)] = sourceData.CandelaValues[h][v];
                            }                        
                        }

                    }
                }

                sourceData.HorizontalAngles = dTemp1;
                sourceData.VerticalAngles = dTemp2;
                sourceData.CandelaValues = liData;

            // The converted table replaces the grid. Cells no conversion reached stay -1 until the
            // shared InterpolateIES call below.
            for (int h = 0; h < sourceData.HorizontalAngles.Count; h++)
            {
                for (int v = 0; v < sourceData.VerticalAngles.Count; v++)
                {
                    values[(int)sourceData.VerticalAngles[v] + countV * (int)sourceData.HorizontalAngles[h]] = sourceData.CandelaValues[h][v];
                }
            }
        }
        else if (sourceData.Photometric_Type == FX64_IES.PhotometricType.TypeC)
        {
            // Type C: values are copied straight into their (vertical, horizontal) cells, with the
            // angles truncated to whole degrees.
            for (int h = 0; h < sourceData.HorizontalAngles.Count; h++)
            {
                for (int v = 0; v < sourceData.VerticalAngles.Count; v++)
                {
                    values[(int)sourceData.VerticalAngles[v] + countV * (int)sourceData.HorizontalAngles[h]] = sourceData.CandelaValues[h][v];
                }
            }

                try
                {
                    // Autocorrection of missing horizontal angles. Filter wheel goes from 0 to 360
                    if (sourceData.HorizontalAngles.Count == 1)
                    {
                        // A single horizontal plane means rotational symmetry, so its column is
                        // copied to every horizontal angle.
                        for (int h = 1; h < countH; h++)
                        {
                            for (int v = 0; v < sourceData.VerticalAngles.Count; v++)
                            {
                                values[(int)sourceData.VerticalAngles[v] + countV * h] = sourceData.CandelaValues[0][v];
                            } // for v
                        }// for h                
                    }

                    // Autocorrection for goniometer with 90 degree measurement system (not existing to see in TYPE C Documentation but there are IES files that use it)
                    if (sourceData.HorizontalAngles.Max() == 90)
                    {
                        // Data up to 90° is mirrored into the other three quadrants, so column 30
                        // also fills 150, 210 and 330.
                        for (int h = 0; h < sourceData.HorizontalAngles.Count; h++)
                        {
                            for (int v = 0; v < sourceData.VerticalAngles.Count; v++)
                            {
                                values[(int)sourceData.VerticalAngles[v] + countV * (180 - (int)sourceData.HorizontalAngles[h])] = values[(int)sourceData.VerticalAngles[v] + countV * (180 + (int)sourceData.HorizontalAngles[h])] = values[(int)sourceData.VerticalAngles[v] + countV * (360 - (int)sourceData.HorizontalAngles[h])] = sourceData.CandelaValues[h][v];
                            }
                        }
                    }

                    // another IES "gimmick": some IES files only contain values for 180 degrees horizontal while stating a 360 degree goniometer.
                    if (sourceData.HorizontalAngles.Max()== 180)
                    {
                        // Data up to 180° is mirrored to 360 − h, so 30 also fills 330.
                        for (int h = 0; h < sourceData.HorizontalAngles.Count; h++)
                        {
                            for (int v = 0; v < sourceData.VerticalAngles.Count; v++)
                            {
                                values[(int)sourceData.VerticalAngles[v] + countV * (360 - (int)sourceData.HorizontalAngles[h])] = sourceData.CandelaValues[h][v];
                            }
                        }
                    }

                    // another IES "gimmick": Goniometric system with only a single hemisphere
                    if (sourceData.VerticalAngles.Max() == 90 && countV == 181)
                    {
                        // Vertical data only up to 90°: rows 91..180 are set to 0, so they count
                        // as measured zeros and interpolation doesn't fill them.
                        for (int h = 0; h < countH; h++)
                        {
                            for (int v = 91; v < countV; v++)
                            {
                                values[(v) + countV * h] = 0;
                            }
                        }                    
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is shown in a dialog with the full exception chain, and the grid
                    // is used as filled so far.
                    StringBuilder message = new StringBuilder();
                    message.Append(ex.ToString());
                    while (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        message.Append(ex.ToString());
                    }
                    MessageBox.Show(message.ToString());
                }
            }
            else
            {
                // Photometric types other than B and C produce no grid.
                return null;
            }
            
            InterpolateIES(ref values, countH, countV);

            // The multiplier is applied after interpolation, scaling every cell, including the
            // filled ones.
            if (sourceData.CandelaMultiplicator != 1)
            {
                for (int idx = 0; idx < values.Length; idx++)
                {
                    values[idx] = values[idx] * sourceData.CandelaMultiplicator;
                }
            }

            // Transposes the column-major grid (v + countV·h) into row-major order (h + countH·v);
            // h = 10, v = 20 moves from index 1830 to 7230.
            grid = new double[countH, countV];
            for (int h = 0; h < countH; h++)
            {
                for (int vIndex = 0; vIndex < countV; vIndex++)
                {
                    grid[h, vIndex] = values[vIndex + countV * h];
                }
            }
            for (int vIndex = 0; vIndex < countV; vIndex++)
            {
                for (int h = 0; h < countH; h++)
                {
                    values[h + countH * vIndex] = grid[h, vIndex];
                }
            }

            return values;
        }

        /// <summary>
        /// Converts type B angles in degrees to the type C plane angle L and vertical angle Vc,
        /// also in degrees. m, n and p are rounded to 15 decimals so that values like cos 90° ≈
        /// 6e-17 hit the exact-zero cases. Examples: Vb = 0, H = 0 gives L = 0, Vc = 90; H = 90
        /// gives m = 1, n = 0, so L = 270; H = −30 gives L = 30.
        /// </summary>
        internal static void ConvertCoordsTypeBtoTypeC(double argVb, double argH, out double Vc, out double L)
        {
            Vb = argVb * Math.PI / 180;
            H = argH * Math.PI / 180;

            m = Math.Sin(H);
            n = Math.Cos(H) * Math.Cos(Vb);
            p = Math.Cos(H) * Math.Sin(Vb);

            m = Math.Round(m, 15);
            n = Math.Round(n, 15);
            p = Math.Round(p, 15);

            // The seven cases are disjoint and cover every sign combination of m and n, so exactly
            // one of them sets L.
            L = 0;
            if (m < 0 && n > 0) { L = Math.Atan2(-m, n); }
            if (m > 0 && n > 0) { L = 2 * Math.PI - Math.Atan(m / n); }
            if (m == 0 && n > 0) { L = 0; }
            if (n < 0) { L = Math.PI - Math.Atan(m / n); }
            if (m > 0 && n == 0) { L = 3 * Math.PI / 2; }
            if (m == 0 && n == 0) { L = 0; }
            if (m < 0 && n == 0) { L = Math.PI / 2; }

            // p < 0 gives Vc below 90°, p > 0 gives Vc above 90°, and p = 0 gives exactly 90°.
            Vc = 0;
            if (p < 0) { Vc = Math.Atan(-Math.Pow(m * m + n * n, 0.5) / p); }
            if (p > 0) { Vc = Math.PI - Math.Atan(Math.Pow(m * m + n * n, 0.5) / p); }
            if (p == 0) { Vc = Math.PI / 2; }

            L = (L / Math.PI) * 180;
            Vc = (Vc / Math.PI) * 180;
        }

        /// <summary>
        /// Fills cells marked -1 by linear interpolation in two passes, first down each vertical
        /// column and then along each horizontal row, rounding filled values to two decimals. Cells
        /// still empty afterwards become 0. Only gaps between two known values are filled, so 10,
        /// −1, −1, 40 becomes 10, 20, 30, 40.
        /// </summary>
        private static void InterpolateIES(ref double[] intensities, int countH, int countV)
        {
            double start = 0;
            double end = 0;
            int span = 0;
            double step = 0;
            
            for (int h = 0; h < countH; h++)
            {
                for (int v = 0; v < countV; v++)
                {
                    // A column whose vertical-angle-0 cell is empty is skipped in this pass and
                    // left to the row pass.
                    if (intensities[countV * h] == -1)
                        break;

                    start = intensities[v + countV * h];
                    // Scans ahead to the next known cell, meaning any value above -1.
                    for (int nextNotEmptyV = v + 1; nextNotEmptyV < countV; nextNotEmptyV++)
                    {
                        if (intensities[nextNotEmptyV + countV * h] > -1)
                        {
                            end = intensities[nextNotEmptyV + countV * h];
                            span = nextNotEmptyV - v;
                            step = (end - start) / span;

                            for (int i = v + 1; i < nextNotEmptyV; i++)
                            {
                                // Each filled cell is the previous cell plus step, rounded to two
                                // decimals.
                                intensities[i + countV * h] = Math.Round(intensities[i - 1 + countV * h] + step, 2);
                            }

                            start = end;
                            // Jumps so that the loop's increment lands on the known cell, which
                            // becomes the next start.
                            v = nextNotEmptyV - 1;
                            break;
                        }
                    }
                }
            }

            // The same interpolation is repeated across horizontal angles for each vertical row.
            for (int v = 0; v < countV; v++)
            {
                for (int h = 0; h < countH; h++)
                {
                    start = intensities[v + countV * h];
                    for (int nextNotEmptyH = h + 1; nextNotEmptyH < countH; nextNotEmptyH++)
                    {
                        if (intensities[v + countV * nextNotEmptyH] > -1)
                        {
                            end = intensities[v + countV * nextNotEmptyH];
                            span = nextNotEmptyH - h;
                            step = (end - start) / span;

                            for (int i = h + 1; i < nextNotEmptyH; i++)
                            {
                                intensities[v + countV * i] = Math.Round(intensities[v + countV * (i - 1)] + step, 2);
                            }

                            start = end;
                            h = nextNotEmptyH - 1;
                            break;
                        }
                    }
                }
            }

            // Cells with no known neighbour on either side in both passes end up as 0.
            for (int v = 0; v < countV; v++)
            {
                for (int h = 0; h < countH; h++)
                {
                    if (intensities[v + countV * h] == -1) intensities[v + countV * h] = 0;
                }
            } 
        }

        #endregion
        #endregion
    }
}
