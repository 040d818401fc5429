/*
 * Turns an Inventor assembly into a GeometryDefinitions.Assembly for the raytracers.
 * ExportAssembly first fills the static tempAsm with the shared tables: wavelengths, spectra, IES
 * definitions and materials. CreateAssembly then walks the occurrence tree, and CreatePart turns
 * every visible surface body into a Part. Each face becomes either a generic face, built by
 * CreateFace with one creator per surface type and one per edge type, or a special feature such as
 * a revolve, asphere, off-axis parabola or mirror back. Optical properties, coatings and light
 * sources refer to the shared tables only by list index, so any creator that looks up materials,
 * spectra or IES data needs ExportAssembly to have filled tempAsm first. Face and occurrence IDs
 * are written back into the Inventor document as attributes, and GetFacets, CreateBSplineFromArc
 * and ConvertCoordsTypeBtoTypeC keep their intermediate values in static fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Inventor;
using GeometryDefinitions;
using ralneDex;
using ralneDex.Classes;
using ralneDex.IES;
using ralneDex.LightGuide;
using OpticData;
using static System.Globalization.CultureInfo;

namespace InventorGeometry
{
    /// <summary>
    /// All members are static. Each ExportAssembly call replaces tempAsm and LsSpectrums, and the
    /// creators below read whatever the latest call left there.
    /// </summary>
    public class ExportModel
    {
        #region Inventor
        /// <summary>
        /// the GeneralSettingsForm Object may be disposed and lost. 
        /// The settings may be passed to raytracer insted of the disposed object.
        /// </summary>
        internal static FX64_GeneralSettings mySettings;
        /// <summary>
        /// Each read rebuilds mySettings as a new FX64_GeneralSettings from the application's
        /// current general settings, so a value stored through the setter lasts only until the next
        /// successful read. If the rebuild throws, the exception is logged and the previous value
        /// is returned, which is null when no read or set has succeeded yet.
        /// </summary>
        internal static FX64_GeneralSettings MySettings
        {
            get
            {
                try
                {
                    mySettings = new FX64_GeneralSettings(FX64_Utility.LambdaSpectApplication.GeneralSettings);
                }catch(Exception ex)
                {
                    ex.LogException();
                    FX64_Utility.Log("Exception in frmGeneralSettings_Load");
                }

                return mySettings;
            }

            // Stores the value in the backing field that CreateFace reads directly, without the
            // rebuild the getter performs.
            set => mySettings = value;
        }

        /// <summary>
        /// Inventor Application for convinience. No meaningful implication.
        /// </summary>
        public static Inventor.Application InvApp => FX64_Utility.InvApp;

        /// <summary>
        /// As the GeometryDefinitions.Assembly is only a subset of the GeometryDefinitions-namespace,
        /// not all attributes are necessarily referenced in the obtained instance of GeometryDefinitions.Assembly.
        /// Therefore additional special properties (which are not found by Laplace and GPU Raytracer) are deposited within
        /// AttributeSets of parts or faces named "FX64_Export"
        /// </summary>
        /// <param name="InventorAssembly">the Inventor.AssemblyDocument which is localized</param>
        /// <returns>the exported InventorAssembly as GeometryDefinitions.Assembly</returns>
        public static GeometryDefinitions.Assembly ExportAssembly(Inventor.AssemblyDocument InventorAssembly)
        {
            // Starts empty. GetMatrixData fills it with the 16 values of a freshly created
            // transient matrix, which becomes the root assembly's Transformation.
            double[] transformation = new double[0];
            InvApp.TransientGeometry.CreateMatrix().GetMatrixData(ref transformation);
            // tempAsm is replaced before anything else. The IES, spectrum and material steps below
            // write into it, and every later creator (CreatePart, CreateOpticalProperties, the
            // light-source methods) reads its lists by index.
            tempAsm = new GeometryDefinitions.Assembly();

            // Occurrences tagged FX64_LensArray are collected here. They are passed to
            // SwapLensArrayRepresentation with AsVirtual before the export and with AsModel after
            // it.
            var LensArrays = GetAllLensArrays(InventorAssembly);
            SwapLensArrayRepresentation(ref LensArrays, LensArrayRepresentation.AsVirtual);

            // IES definitions come first because their presence decides the first wavelength and
            // the spectrum at index 0 below.
            tempAsm.AllIesDefinitions = GetAllIesDefinitions(InventorAssembly);


            // With any IES source, wavelength 555 and the single-entry "IES spectrum" are placed
            // first, so AllWavelengths[0] is 555 and AllUsedSpectrums[0] is that spectrum.
            // CreatePointLightSourcePart depends on both positions: it sets SpectrumID to 0 and
            // reads AllWavelengths[0] for its lumen-to-watt factor.
            if (tempAsm.AllIesDefinitions.Count > 0)
            {
                // These lists are replaced here and later steps append to them with AddRange, so
                // the new Assembly's lists must already exist on the path without IES sources.
                tempAsm.AllWavelengths = new List<double>() { 555 };
                var monochromatic = new GeometryDefinitions.Spectrum
                {
                    Name = "IES spectrum",
                    WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>>() { new GeometryDefinitions.KeyValuePair<int, double>(0, 1) }
                };
                tempAsm.AllUsedSpectrums = new List<GeometryDefinitions.Spectrum>() { monochromatic };
            }

            if (ContainsImageSource(InventorAssembly))
            {
                // Adds ten fixed wavelengths for image sources, together with "Image Spectrum", in
                // which every entry has weight 1. CreateImageLightsource finds that spectrum by
                // name. Its keys are the ten wavelengths' positions in AllWavelengths, which start
                // after 555 when IES sources put it first.
                int first = tempAsm.AllWavelengths.Count;
                tempAsm.AllWavelengths.AddRange(new List<double>() { 380, 420, 455, 495, 530, 570, 605, 645, 680, 720 });
                var imageSpectrum = new GeometryDefinitions.Spectrum
                {
                    Name = "Image Spectrum",
                    WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>>() { new GeometryDefinitions.KeyValuePair<int, double>(first, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 1, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 2, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 3, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 4, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 5, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 6, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 7, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 8, 1),
                                                                                                                  new GeometryDefinitions.KeyValuePair<int, double>(first + 9, 1)}
                };
                // Appended after the IES spectrum, so with IES sources present "Image Spectrum"
                // sits at spectrum index 1. CreateImageLightsource looks it up by name rather than
                // by position.
                tempAsm.AllUsedSpectrums.AddRange(new List<GeometryDefinitions.Spectrum>() { imageSpectrum });
            }

            // With dispersion, every spectrum named by an active light source is exported. The
            // order matters: the spectra's wavelengths are appended and deduplicated first, and
            // only then are the spectra converted, because GetAllUsedSpectrums stores positions in
            // the final wavelength list.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion) // Export all Spectrums
            {
                LsSpectrums = GetAllLambdaSpectSpectrums(InventorAssembly);
                // Only wavelengths with positive intensity are appended, sorted ascending, after
                // any 555 or image wavelengths already present.
                tempAsm.AllWavelengths.AddRange(GetAllDistinctWavelengths(LsSpectrums));
                // Distinct keeps each value's first occurrence in its original place, so indices
                // already stored in the IES and image spectra stay valid. Example: [555, 380, …,
                // 720] plus spectrum wavelengths [450, 555] becomes [555, 380, …, 720, 450].
                tempAsm.AllWavelengths = tempAsm.AllWavelengths.Distinct().ToList();
                // Each converted spectrum keeps only positive-intensity entries, keyed by their
                // position in the list deduplicated just above.
                tempAsm.AllUsedSpectrums.AddRange(GetAllUsedSpectrums(LsSpectrums, tempAsm.AllWavelengths));
            }
            else // Export single wavelength as one spectrum only
            {
                // Without dispersion, the configured single wavelength becomes the "Proxy
                // Spectrum". Custom light sources fall back to it when their own spectrum name was
                // not exported.
                tempAsm.AllWavelengths.AddRange(new List<double>() { FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength });
                // If SingleWavelength was already present (for example 555 from IES), IndexOf
                // returns that earlier position. That position survives the Distinct calls below,
                // so the key still points at the right wavelength.
                var monochromatic = new GeometryDefinitions.Spectrum
                {
                    Name = "Proxy Spectrum",
                    WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>>() { new GeometryDefinitions.KeyValuePair<int, double>(tempAsm.AllWavelengths.IndexOf(FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength), 1) }
                };
                tempAsm.AllUsedSpectrums.AddRange(new List<GeometryDefinitions.Spectrum>() { monochromatic });

                // In this mode only monochromatic spectra named by light sources are added, each
                // bringing its own wavelength next to the single one.
                LsSpectrums = GetAllLambdaSpectSpectrums(InventorAssembly, true);
                tempAsm.AllWavelengths.AddRange(GetAllDistinctWavelengths(LsSpectrums));
                tempAsm.AllWavelengths = tempAsm.AllWavelengths.Distinct().ToList();
                tempAsm.AllUsedSpectrums.AddRange(GetAllUsedSpectrums(LsSpectrums, tempAsm.AllWavelengths));
            }

            // A last deduplication. It cannot move any first occurrence, so no stored wavelength
            // index changes.
            tempAsm.AllWavelengths = tempAsm.AllWavelengths.Distinct().ToList();
            // Light sources are created after this line and take SpectrumID as a position in this
            // final list, so any removal here happens before those positions are read.
            tempAsm.AllUsedSpectrums = tempAsm.AllUsedSpectrums.Distinct().ToList();
            // Materials are built last, from the final wavelength list, so each material's
            // RefIndices[i] is the refractive index at AllWavelengths[i].
            tempAsm.AllUsedMaterials = GetAllUsedMaterials(InventorAssembly, tempAsm.AllWavelengths);

            /*** RECURSIV CALL FOR SUBASSEMBLIES WILL FOLLOW IN OUTPUT ASSEMBLY ***/
            var OutputAssembly = CreateAssembly(InventorAssembly.ComponentDefinition.Occurrences.OfType<Inventor.ComponentOccurrence>(), InventorAssembly.DisplayName,
                                         transformation);

            // The root receives its name and the shared tables here. The nested assemblies built
            // by CreateAssembly carry only parts, subassemblies and transformations.
            OutputAssembly.Name = InventorAssembly.DisplayName;
            OutputAssembly.AllUsedMaterials = tempAsm.AllUsedMaterials;
            OutputAssembly.AllUsedSpectrums = tempAsm.AllUsedSpectrums;
            OutputAssembly.AllWavelengths = tempAsm.AllWavelengths;
            OutputAssembly.AllIesDefinitions = tempAsm.AllIesDefinitions;

            SwapLensArrayRepresentation(ref LensArrays, LensArrayRepresentation.AsModel);
            return OutputAssembly;
        }

        /// <summary>
        /// Returns true as soon as one face tagged FX64_LightSource_ImageFace lies in an occurrence
        /// that is not suppressed, is visible and is enabled. A failing attribute search means no
        /// image source, and a face whose occurrence cannot be read is logged and skipped.
        /// </summary>
        private static bool ContainsImageSource(AssemblyDocument InventorAssembly)
        {
            System.Collections.IEnumerable imageFaceProxies = null;

            try
            {
                imageFaceProxies = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_ImageFace");
            }
            catch
            {
                return false;
            }

            foreach (FaceProxy faceProxy in imageFaceProxies)
            {
                try
                {
                    if (!faceProxy.ContainingOccurrence.Suppressed && faceProxy.ContainingOccurrence.Visible && faceProxy.ContainingOccurrence.Enabled)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            }

            return false;
        }

        enum LensArrayRepresentation { AsModel, AsVirtual }

        private static void SwapLensArrayRepresentation(ref List<Inventor.ComponentOccurrence> LensArrays, LensArrayRepresentation action)
        {
        }

        /// <summary>
        /// Collects the occurrences tagged FX64_LensArray. Tagged objects that are not occurrences
        /// are dropped by OfType.
        /// </summary>
        private static List<Inventor.ComponentOccurrence> GetAllLensArrays(AssemblyDocument InventorAssembly)
        {
            return InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LensArray").OfType<Inventor.ComponentOccurrence>().ToList();
        }

        /// <summary>
        /// Builds one IES definition per distinct IES data set among active occurrences (not
        /// suppressed, visible and enabled). The list order is the IesID order. The definition's
        /// Name, the data file's name without extension, is the key CreatePointLightSourcePart uses
        /// to find it.
        /// </summary>
        private static List<GeometryDefinitions.IES_Definition> GetAllIesDefinitions(AssemblyDocument InventorAssembly)
        {
            var allocc = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_IES_Data").OfType<Inventor.ComponentOccurrence>().Where(occ => !occ.Suppressed && occ.Visible && occ.Enabled);
            // Each occurrence's serialized FX64_IES bytes are read back and duplicates are removed
            // with IES_Comparer, so several fixtures using the same data share one definition.
            var unique = allocc.Select(occ => FX64_Serialization.readByteArray<ralneDex.IES.FX64_IES>(occ.GetAttribute<byte[]>("FX64_IES_Data"))).Distinct(new ralneDex.IES.IES_Comparer());

            List<GeometryDefinitions.IES_Definition> result = new List<GeometryDefinitions.IES_Definition>();
            // Definitions are created in the order the distinct data sets were first met.
            foreach (var item in unique.ToList())
            {
                GeometryDefinitions.IES_Definition iESDef = new GeometryDefinitions.IES_Definition();
                iESDef.Name = System.IO.Path.GetFileNameWithoutExtension(item.FilePath);
                // The data is converted by IesTable.Build through FillLightsource, and every
                // definition is exported with direction Above.
                iESDef.IesData = FillLightsource(item);
                iESDef.Direction = GeometryDefinitions.IES_Definition.IesDirectionEnum.Above;
                result.Add(iESDef);
            }

            return result;
        }

        /// <summary>
        /// Collects every wavelength with positive intensity over all spectra, removes repeats and
        /// sorts ascending. Example: spectra {450:0.5, 550:0} and {450:1, 650:2} give [450, 650];
        /// 550 is dropped because its intensity is 0.
        /// </summary>
        private static List<double> GetAllDistinctWavelengths(List<OpticData.FX64_Spectrum> LsSpectrums)
        {
            return LsSpectrums.SelectMany(spc => spc.Waves.Where(wave => wave.Intensity > 0).Select(wave => wave.Length)).Distinct().OrderBy(wl => wl).ToList();
        }

        /// <summary>
        /// OpticData.FX64_Spectrum instances used within the assembly as light source spectral data.
        /// </summary>
        /// <param name="InventorAssembly"></param>
        /// <returns></returns>
        private static List<OpticData.FX64_Spectrum> GetAllLambdaSpectSpectrums(AssemblyDocument InventorAssembly, bool bOnlyMono = false)
        {
            // The "*" value pattern accepts any stored spectrum name.
            var result = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_SpectrumName", "*")
                                                    .OfType<Inventor.ComponentOccurrence>()
                                                    .Where(occ => !occ.Suppressed && occ.Visible && occ.Enabled)
                                                    .Select(occ => occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_SpectrumName"].Value.ToString())
                                                    .Distinct()
                                                    .ToList()
                                                    .Select(name => FX64_Utility.GetSpectrumByName(name))
                                                    .ToList();

            // Non-monochromatic spectra are removed here, so their wavelengths never reach the
            // wavelength list either.
            if (bOnlyMono)
                result = result.Where(spc => spc.SpectrumType == OpticData.FX64_Spectrum.eSpectrumType.monochromatic).ToList();

            return result;
        }

        /// <summary>
        /// Inventor.AttributeManager does not enumerate attributes in ensembles/folded iMates, so the metod uses fake faces from occurrences
        /// </summary>
        /// <param name="InventorAssembly"></param>
        /// <param name="AllDistinctWavelengths"></param>
        /// <returns></returns>
        private static List<GeometryDefinitions.Material> GetAllUsedMaterials(AssemblyDocument InventorAssembly, List<double> AllDistinctWavelengths)
        {
            GeometryDefinitions.Material mat;

            // FindObjects with value "*" matches any value of the FX64_Material attribute.
            List<GeometryDefinitions.Material> result = InventorAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_Material", "*")
                                                            .OfType<Inventor.ComponentOccurrence>()
                                                            .Where(occ => !occ.Suppressed && occ.Visible && occ.Enabled)
                                                            .Select(occ => occ.AttributeSets["FX64_Optic_Attributes"]["FX64_Material"].Value.ToString())
                                                            .Distinct()
                                                            .Where(matname => matname != "-" && matname != "")
                                                            .ToList()
                                                            .Select(name => FX64_Utility.GetGlassByName(name)) // OpticData.Glass (additional properties, coeffs of dispersion formulas...)
                                                            .Where(lsGlass => lsGlass != null)
                                                            .Select(lsGlass =>
                                                            {
                                                                mat = new GeometryDefinitions.Material
                                                                {
                                                                    MaterialName = lsGlass.Name,
                                                                    Nd = lsGlass.RefIndex_nd,
                                                                    RefIndices = AllDistinctWavelengths.Select(wl => lsGlass.GetRefractiveIndex(wl, 0.0001)).ToList()
                                                                };
                                                                return mat;
                                                            }).ToList();
            // Cladding materials are appended after the glasses, so their MaterialIDs follow the
            // glass indices.
            result.AddRange(LightGuidePart.CladdingMaterials(InventorAssembly, AllDistinctWavelengths));
            return result;
        }

        /// <summary>
        /// Converts each light-source spectrum into pairs of wavelength index and weight. Weights
        /// are divided by the sum of all intensities, so with no negative intensities they add up
        /// to 1. Example: intensities 1 at 450 and 3 at 650 with wavelengths [555, 450, 650] give
        /// scale 0.25 and pairs (1, 0.25) and (2, 0.75).
        /// </summary>
        private static List<GeometryDefinitions.Spectrum> GetAllUsedSpectrums(List<OpticData.FX64_Spectrum> LsSpectrums, List<double> AllDistinctWavelengths)
        {
            GeometryDefinitions.Spectrum spc;
            double scale;
            return LsSpectrums.Select(lsSpc =>
            {
                spc = new GeometryDefinitions.Spectrum { Name = lsSpc.Name };
                scale = 1.0 / lsSpc.Waves.Select(wave => wave.Intensity).Sum(); // so that every distribution has the same radiated flux as a monochromatic source of the same intensity

                // Zero-intensity waves are left out. Every remaining wavelength was added to
                // AllDistinctWavelengths by GetAllDistinctWavelengths beforehand, so IndexOf finds
                // it.
                spc.WavelengthIndex_Intensity_Lookup = lsSpc.Waves.Where(wave => wave.Intensity > 0).Select(wave =>
                new GeometryDefinitions.KeyValuePair<int, double>(AllDistinctWavelengths.IndexOf(wave.Length), wave.Intensity * scale)).ToList();
                return spc;
            }).ToList();
        }

        /// <summary>
        /// The shared tables of the current export. ExportAssembly fills them, and CreatePart,
        /// CreateOpticalProperties, the feature creators and the light-source creators read
        /// materials, spectra, wavelengths and IES definitions from them by index.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private static GeometryDefinitions.Assembly tempAsm;
        /// <summary>
        /// Light-source spectra found by the latest ExportAssembly call, before conversion into
        /// GeometryDefinitions spectra.
        /// </summary>
        private static List<OpticData.FX64_Spectrum> LsSpectrums;
        /// <summary>
        /// Tolerance of PointsCoincident, applied per coordinate, and of IsClosedCurve.
        /// IsClosedCurve compares it with a squared distance, so there it means a distance below
        /// 1e-5.
        /// </summary>
        private const double TAU_EPS = 1e-10;
        /// <summary>
        /// Scratch state of CreateBSplineFromArc: the chosen native face, its edge list (later
        /// reused for the alternate body's edges), the NURBS alternate body and the matching edge.
        /// </summary>
        private static Inventor.Face oParentFace;
        private static List<Inventor.Edge> oParentFaceEdges;
        private static SurfaceBody oAltBody;
        private static Inventor.Edge oAltEdge;
        /// <summary>
        /// Counts written by CalculateFacets in GetFacets; each call overwrites them.
        /// </summary>
        private static int toleranceCount;
        private static int vertexCount;
        private static int facetCount;
        /// <summary>
        /// Buffers GetFacets resets before each CalculateFacets call. The arrays assigned to a
        /// result are the ones that call produced.
        /// </summary>
        private static double[] existingTolerances;
        private static double[] vertexCoords;
        private static double[] normals;
        private static int[] vertexIndices;
        /// <summary>
        /// Scratch values of ConvertCoordsTypeBtoTypeC: the direction components m, n and p and the
        /// input angles in radians.
        /// </summary>
        private static double m;
        private static double n;
        private static double p;
        private static double Vb;
        private static double H;

        /// <summary>
        /// The Assembly is being processed recursively through this method.
        /// Data gets added until all subassemblies and all parts within the assemblies are processed once.
        /// </summary>
        /// <param name="components">the inventor assembly document to be processed including its sub-assemblies</param>
        /// <param name="name">the display name of the inventor assembly document</param>
        /// <param name="transformation">the transformation of the assembly document, given as double[16], in the self-contained optical model</param>
        /// <returns>an assembly which contains parts, sub-assemblies, and nominal transformations</returns>
        internal static GeometryDefinitions.Assembly CreateAssembly(IEnumerable<Inventor.ComponentOccurrence> components,
                                                                    string name,
                                                                    double[] transformation)
        {
            // Each level builds a fresh assembly holding only its own transformation, parts and
            // subassemblies. The shared tables stay on the root made by ExportAssembly.
            GeometryDefinitions.Assembly assembly = new GeometryDefinitions.Assembly();
            assembly.Transformation = transformation;

            foreach (Inventor.ComponentOccurrence current in components)
            {
                // Suppressed occurrences are always skipped. Invisible and disabled ones are
                // skipped only when the matching settings say so.
                if (current.Suppressed)
                {
                    continue;
                }

                if (!current.Visible && FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreInvisibleParts)
                {
                    continue;
                }

                if (!current.Enabled && FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreDisabledParts)
                {
                    continue;
                }

                // Occurrences with sub-occurrences become nested assemblies, exported recursively
                // with their own transformation. Only occurrences without any become parts.
                if (current.SubOccurrences.Count > 0)
                {
                    List<ComponentOccurrence> components2 = new List<ComponentOccurrence>();
                    foreach (ComponentOccurrence subOccurrence in current.SubOccurrences)
                    {
                        components2.Add(subOccurrence);
                    }

                    // GetMatrixData resizes the empty array to the occurrence's 16 matrix values,
                    // which Geometry.Round then rounds in place.
                    double[] array = new double[0];
                    current.Transformation.GetMatrixData(ref array);

                    Geometry.Round(ref array);
                    assembly.SubAssemblies.Add(CreateAssembly(components2, current.Name, array));
                }
                else
                {
                    // The same rounded transformation is shared by every part created from this
                    // occurrence, including its light-source parts.
                    double[] array2 = new double[0];
                    current.Transformation.GetMatrixData(ref array2);

                    Geometry.Round(ref array2);

                    // create clean string
                    char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
                    char[] invalidFilenameChars = System.IO.Path.GetInvalidFileNameChars();

                    // Each visible surface body becomes its own Part, named after the part
                    // document and the body.
                    foreach (SurfaceBodyProxy sb in current.SurfaceBodies)
                    {
                        if (!sb.Visible) continue;

                        // get clean foldername
                        string name_folder = (current.Definition.Document as PartDocument).DisplayName;
                        // Characters not allowed in paths or file names are removed before the
                        // extension is dropped. Example: "Lens:1.ipt" becomes "Lens1.ipt" and then
                        // "Lens1".
                        if (name_folder.Any(c => invalidPathChars.Contains(c)))
                        {
                            foreach (char c in invalidPathChars)
                            {
                                name_folder = name_folder.Replace(c.ToString(), "");
                            }
                        }
                        if (name_folder.Any(c => invalidFilenameChars.Contains(c)))
                        {
                            foreach (char c in invalidFilenameChars)
                            {
                                name_folder = name_folder.Replace(c.ToString(), "");
                            }
                        }
                        name_folder = System.IO.Path.GetFileNameWithoutExtension(name_folder);

                        GeometryDefinitions.Part assemblyPart = CreatePart(sb, name_folder, array2);

                        assembly.Parts.Add(assemblyPart);
                    }

                    // Work surfaces of the part are exported too. Inventor collections are
                    // 1-based, hence the loop from 1 to Count.
                    if (current.Definition is PartComponentDefinition partDef) // extract work surfaces
                    {
                        var workSurfaces = partDef.WorkSurfaces;
                        for (int i = 1; i <= workSurfaces.Count; i++)
                        {
                            var workSurf = workSurfaces[i];
                            foreach (SurfaceBody sb in workSurf.SurfaceBodies)
                            {
                                if (!sb.Visible) continue;

                                // get clean foldername
                                string name_folder = (current.Definition.Document as PartDocument).DisplayName;
                                name_folder = System.IO.Path.GetFileNameWithoutExtension(name_folder);

                                // The work-surface body belongs to the part definition, so
                                // CreateGeometryProxy wraps it in this occurrence's context to
                                // give CreatePart the SurfaceBodyProxy it expects. Its name only
                                // loses the extension; unlike the names above, it is not stripped
                                // of invalid characters.
                                current.CreateGeometryProxy(sb, out object geometryProxy);
                                GeometryDefinitions.Part assemblyPart = CreatePart(geometryProxy as SurfaceBodyProxy, name_folder, array2);
                                assembly.Parts.Add(assemblyPart);
                            }
                        }

                        // Besides its geometry, a part tagged as an IES or Sun light source that
                        // is not switched off adds light-source parts. A missing
                        // FX64_Optic_Attributes set or FX64_LightSource_Type attribute means no
                        // light source, since NameIsUsed is checked before the value is read.
                        if (current.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && current.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Type"] &&
                            current.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Type"].Value.ToString() == "IES" &&
                            !FX64_SimulationSources.IsSwitchedOff(current))
                        {
                            assembly.Parts.Add(CreatePointLightSourcePart(current, array2));
                        }
                        else if (current.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && current.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Type"] &&
                            current.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Type"].Value.ToString() == "Sun" &&
                            !FX64_SimulationSources.IsSwitchedOff(current))
                        {
                            // A sun source may add several parts, one per target disk found by
                            // CreateSunLightSourceParts.
                            assembly.Parts.AddRange(CreateSunLightSourceParts(current, array2));
                        }
                    }
                }
            }

            return assembly;
        }

        /// <summary>
        /// Creates a part in the given transformation of the given occurrence; the part contains the point light source.
        /// </summary>
        /// <param name="occ"></param>
        /// <param name="transformation"></param>
        /// <returns></returns>
        internal static GeometryDefinitions.Part CreatePointLightSourcePart(ComponentOccurrence occ, double[] transformation)
        {
            // nested assembly/part which is used for transformation
            var part = new GeometryDefinitions.Part()
            {
                Name = occ.Name,
                Transformation = transformation
            };

            // face which is in the nested assembly/part
            GeometryDefinitions.Face face = new GeometryDefinitions.Face();
            // The light source sits on a face with NoGeometry inside a Part that only carries the
            // occurrence's transformation. The face ID is the occurrence's FX64_FaceID.
            face.IdAttribute = CreateIdAttribute(occ);
            face.Geometry = new GeometryDefinitions.NoGeometry();

            // optical properties in the face
            face.OpticalProperties = new OpticalProperties();

            // light source, spectrum, and rays count
            var lightsource = new LightSourceIES();
            face.OpticalProperties.LightSource = lightsource;
            // The ray count is stored as a double attribute. Convert.ToInt64 rounds it to the
            // nearest whole number, with halves going to the even neighbour.
            lightsource.RaysCount = Convert.ToInt64(occ.GetAttribute<double>("FX64_IESLightSource_RayCount"));

            ralneDex.IES.FX64_IES sourceData = null;
            try
            {
                // The occurrence's IES data is deserialized again here to read its file path and
                // start lumen; a failure is logged.
                sourceData = FX64_Serialization.readByteArray<ralneDex.IES.FX64_IES>(occ.GetAttribute<byte[]>("FX64_IES_Data"));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            string name = System.IO.Path.GetFileNameWithoutExtension(sourceData.FilePath);
            // The IES definition is found by the data file's name without extension, the same Name
            // GetAllIesDefinitions gave it. First throws when no exported definition has that
            // name, and with repeated names the earliest definition wins.
            lightsource.IesID = tempAsm.AllIesDefinitions.IndexOf(tempAsm.AllIesDefinitions.First(IES => IES.Name == name));
            // Index 0 is the "IES spectrum" that ExportAssembly puts first whenever IES
            // definitions exist.
            lightsource.SpectrumID = 0;

            // Fallback lumen-to-watt factor, also used when the table lookup below throws.
            double nWattPerLumen = 0.001464085971128224695028956;
            try
            {
                // The factor comes from the CIE 1988 luminosity table at the first exported
                // wavelength. Its index is the wavelength rounded down minus 380, so 555 reads
                // entry 175, which is then divided by 683.02.
                nWattPerLumen = FX64_SpectralColor.CIE1988LuminosityFunction[(int)Math.Floor(tempAsm.AllWavelengths[0]) - 380] / 683.02;
            }
            catch (Exception ex)
            {
                ex.LogException();
                nWattPerLumen = 0.001464085971128224695028956; // Failsafe
            }

            // Power is the IES start lumen times that factor.
            lightsource.Power = sourceData.StartLumen * nWattPerLumen;

            // add the face to the part
            part.Faces.Add(face);

            return part;
        }

        /// <summary>
        /// Creates parts in the given transformation of the given occurrence; each part contains one sun light source face.
        /// </summary>
        /// <param name="occ"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        internal static IEnumerable<GeometryDefinitions.Part> CreateSunLightSourceParts(ComponentOccurrence occ, double[] trans)
        {
            // Builds one disk-shaped sun light source per target returned by
            // FX64_LightSourceSun.GetTargetGeometry. Each disk is a plane with a circular
            // boundary, centred on the target and facing along the sun direction.
            List<GeometryDefinitions.Part> parts = new List<GeometryDefinitions.Part>();
            AssemblyDocument assembly = occ.Parent.Document as AssemblyDocument;
            GeometryDefinitions.Part part;
            GeometryDefinitions.Face face;

            // The settings choose whether targets cover the whole assembly or only this
            // occurrence, and which target type is used.
            var rangebox = FX64_Utility.LambdaSpectApplication.GeneralSettings.SunLightSourceTargetFullAssemly ?
                FX64_LightSourceSun.TargetRangeBoxEnum.FullAssembly : FX64_LightSourceSun.TargetRangeBoxEnum.OccurenceOnly;
            var targetType = FX64_Utility.LambdaSpectApplication.GeneralSettings.SunLightSourceTargetType;

            // Each result entry holds the centre (Item1) and radius (Item2) of one target disk.
            FX64_LightSourceSun.GetTargetGeometry(assembly, rangebox, targetType, out var result);

            GeometryDefinitions.Plane plane;
            // The sun vector is scaled by SetVectorLength with length −1 before its z component is
            // negated.
            double[] sunVector = FX64_LightSourceSun.GetCartesianSunVector(assembly);
            sunVector = FX64_Math.SetVectorLength(sunVector, -1.0f);
            sunVector[2] = -sunVector[2]; // convert the z vector of inventor to opengl.

            // Total disk area. It is computed only with several targets, where rays are shared out
            // by area.
            double area = 0;
            if (result.Count > 1)
                area = result.Sum(item => item.Item2 * item.Item2 * Math.PI);

            for (int i = 0; i < result.Count; i++)
            {
                part = new GeometryDefinitions.Part();
                part.Name = occ.Name;
                part.Transformation = trans;

                plane = new GeometryDefinitions.Plane();
                // Normal and Normal_Absolute reference the same sunVector array, which every
                // disk's plane and circle axis also share.
                plane.Normal = plane.Normal_Absolute = sunVector;
                plane.RootPoint = plane.PointOnFace = result[i].Item1;

                GeometryDefinitions.Circle round = new GeometryDefinitions.Circle();
                round.AxisVector = sunVector;
                round.Center = result[i].Item1;
                round.Radius = result[i].Item2;

                face = new GeometryDefinitions.Face();
                // All disks of one occurrence share the occurrence's ID.
                face.IdAttribute = CreateIdAttribute(occ);
                face.Boundaries = new List<GeometryDefinitions.CurveGeometry>();
                face.Boundaries.Add(round);
                face.Geometry = plane;
                face.OpticalProperties = new OpticalProperties();

                // Each disk gets a fresh light source, so the ray and power changes below stay per
                // disk.
                var lightsource = CreateCustomLightsourceFromSunLightsource(occ);
                // Rays are split in proportion to each disk's area. Example: radii 1 and 2 give
                // areas π and 4π out of 5π, so 1,000,000 rays become 200,000 and 800,000.
                if (result.Count > 1)
                    lightsource.RaysCount = Convert.ToInt64(lightsource.RaysCount * (result[i].Item2 * result[i].Item2 * Math.PI / area));
                // Example: radius 50 gives π·2500/10000, about 0.785.
                lightsource.Power = result[i].Item2 * result[i].Item2 * Math.PI / 10000; // 1W/m2
                face.OpticalProperties.LightSource = lightsource;
                part.Faces.Add(face);
                parts.Add(part);
            }

            return parts;
        }

        [Obsolete]
        internal static GeometryDefinitions.Part CreateDetectorPart(PlanarSketch DetectorSketch, ComponentOccurrence occ, double[] transformation)
        {
            // Wraps the single face from CreateDetectorFace in a Part that carries the given
            // transformation.
            GeometryDefinitions.Part result = new GeometryDefinitions.Part()
            {
                Name = occ.Name + " Detector Sketch",
                Transformation = transformation
            };

            result.Faces.Clear();
            result.Faces.Add(CreateDetectorFace(DetectorSketch, occ));

            return result;
        }

        /// <summary>
        ///  The parameters are used to go surface body wise and to assemble-browserwise the parts
        /// </summary>
        /// <param name="InventorSurfaceBody"></param>
        /// <param name="name"></param>
        /// <param name="transformation"></param>
        /// <returns></returns>
        internal static GeometryDefinitions.Part CreatePart(SurfaceBodyProxy InventorSurfaceBody, string name, double[] transformation)
        {
            // The part name joins the cleaned document name and the body name with a space, for
            // example "Lens1 Solid1".
            GeometryDefinitions.Part result = new GeometryDefinitions.Part() { Name = name + " " + InventorSurfaceBody.Name, Transformation = transformation };
            result.Faces.Clear();

            try
            {
                var userParams = ((InventorSurfaceBody.Parent as ComponentOccurrence).Definition as PartComponentDefinition).Parameters.UserParameters;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            // Light-guide bodies take a separate path: each face is converted generically and gets
            // light-guide optics, and none of the special features below are tried.
            bool isLightGuide = LightGuidePart.IsLightGuide(InventorSurfaceBody.ContainingOccurrence);
            // A light guide counts as rectangular or cylindrical when every face is planar or is a
            // cylinder bounded by exactly two circular edges. Only then can all its faces stay
            // analytic.
            bool isLightGuideRectOrCylind = isLightGuide && InventorSurfaceBody.Faces.OfType<Inventor.Face>().All(f =>
                f.Geometry is Inventor.Plane ||
                (f.Geometry is Inventor.Cylinder && f.Edges.Count == 2 && f.Edges.OfType<Inventor.Edge>().All(edge => edge.GeometryType == Inventor.CurveTypeEnum.kCircleCurve)));

            foreach (FaceProxy face in InventorSurfaceBody.Faces)
            {
                if (isLightGuide)
                {
                    // Light-guide faces are converted by CreateFace, then
                    // LightGuidePart.ApplyOptics sets their optics using the material table.
                    GeometryDefinitions.Face faceResult = CreateFace(face);
                    faceResult.SurfaceLimit = 1000;
                    LightGuidePart.ApplyOptics(face, faceResult, tempAsm.AllUsedMaterials);
                    // In other light guides, every non-planar face is also meshed with the light
                    // guide's own tolerance and marked ForceMesh.
                    if ((!isLightGuideRectOrCylind) && (!(face.Geometry is Inventor.Plane)))
                    {
                        ExportModel.GetFacets(face, faceResult, LightGuidePart.MeshTolerance(face.ContainingOccurrence));
                        faceResult.ForceMesh = true;
                    }
                    result.Faces.Add(faceResult);
                }

                else
                {
                    try
                    {
                        // Cones are exported as revolve features only when the polynomial solver
                        // setting is on, the occurrence is not of the "Fresnel" type and the cone
                        // was revolved from a sketch line. Any exception on this path is logged,
                        // and the face goes on to the cases below.
                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BLoadPolynomialSolver &&
                            FX64_Utility.CheckOccurenceType(face.ContainingOccurrence) != "Fresnel" &&
                            face.Geometry is Inventor.Cone &&
                            face._CreatedFromCurve is SketchLineProxy profileLine &&
                            face.CreatedByFeature is Inventor.RevolveFeature)
                        {
                            GeometryDefinitions.RevolveFeature revolveFeature = null;
                            revolveFeature = CreateConeAsRevolveFeature(InventorSurfaceBody, face, profileLine);

                            // Facets and edge strokes are computed only when GPU rays are saved or
                            // triangle raytracing is on. The same check guards the asphere, mirror
                            // and revolve features below.
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays ||
                                FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                            {
                                GetFacets(face, revolveFeature);
                                GetStrokes(face, revolveFeature);
                            }
                            result.Features.Add(revolveFeature);
                            // A successful cone export skips every later case, including
                            // CreateFace.
                            if (revolveFeature != null) continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }

                    //** special case: Off Axis Parabola **//
                    if (face.GetAttribute<string>("FX64_OffAxisParabola", "no") != "no") // is Off Axis Parabola
                    {
                        // An off-axis parabola is rebuilt from the part's Diameter, Y_Offset and
                        // PFL parameters and its Vertex work point, each rounded. Any failure sets
                        // the feature to null, and the face then falls through to the asphere and
                        // generic cases.
                        OffAxisParabolaFeature oapRevolve = null;
                        try
                        {
                            var oapDef = face.ContainingOccurrence.Definition as PartComponentDefinition;
                            oapRevolve = new OffAxisParabolaFeature();

                            double rValue = (double)oapDef.Parameters["Diameter"].Value;
                            GeometryDefinitions.Geometry.Round(ref rValue);
                            oapRevolve.Diameter = rValue;

                            rValue = (double)oapDef.Parameters["Y_Offset"].Value;
                            GeometryDefinitions.Geometry.Round(ref rValue);
                            oapRevolve.OffsetY = rValue;

                            rValue = (double)oapDef.Parameters["PFL"].Value;
                            GeometryDefinitions.Geometry.Round(ref rValue);
                            oapRevolve.ParentFocalLength = rValue;

                            double[] arrVector = new double[3];
                            // The Vertex work point's coordinates become VertexCoord.
                            oapDef.WorkPoints["Vertex"].Point.GetPointData(ref arrVector);
                            GeometryDefinitions.Geometry.Round(ref arrVector);
                            oapRevolve.VertexCoord = arrVector;

                            // The feature uses the face's own stable ID.
                            oapRevolve.IdAttribute = CreateIdAttribute(face);

                            // The face's attribute set supplies coating and scattering, and the
                            // occurrence's set supplies the material.
                            AttributeSet faceAttributes = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                face.AttributeSets["FX64_Optic_Attributes"] : null;

                            AttributeSet occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

                            OpticalProperties optparameters = new OpticalProperties();
                            if (occAttributes != null)
                            {
                                // A material ID is set only for a name that is not "-" or empty
                                // and that matches a table material exactly or after trimming. The
                                // index is then taken by trimmed comparison, so an occurrence
                                // material "Glass1 " matches the table entry "Glass1".
                                if (occAttributes.NameIsUsed["FX64_Material"] &&
                                    occAttributes["FX64_Material"].Value.ToString() != "-" &&
                                    occAttributes["FX64_Material"].Value.ToString() != "" &&
                                    (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString())
                                     || tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim())))
                                {
                                    optparameters.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
                                }
                            }

                            optparameters.Coating = CreateCoating(faceAttributes);
                            optparameters.Scattering = ScatteringOf(faceAttributes);
                            oapRevolve.OpticalProperties = optparameters;
                            // Without a coating the feature absorbs; otherwise it takes the
                            // coating's propagation mechanism.
                            if (optparameters.Coating != null)
                            {
                                oapRevolve.PropagationMechanism = optparameters.Coating.PropagationMechanism;
                            }
                            else
                            {
                                oapRevolve.PropagationMechanism = Coating.PropagationMechanismEnum.Absorption;
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.LogException();
                            oapRevolve = null;
                        }

                        // Unlike the other features, facets and strokes are always computed here,
                        // whatever the GPU settings.
                        if (oapRevolve != null)
                        {
                            GetFacets(face, oapRevolve);
                            GetStrokes(face, oapRevolve);
                            result.Features.Add(oapRevolve);
                            continue;
                        }
                    }

                    //** special case: AsphereLens **//
                    if (face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && face.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["ComplexAsphereFace"])
                    {
                        // Aspheres take aperture, conic constant, radius and coefficients from the
                        // part parameters through CreateAsphereFeature.
                        GeometryDefinitions.AsphereFeature asphereResult = CreateAsphereFeature(face);
                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays || FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                        {
                            GetFacets(face, asphereResult);
                            GetStrokes(face, asphereResult);
                        }

                        // An asphere face never reaches CreateFace, since the generic path sits in
                        // the final else branch.
                        result.Features.Add(asphereResult);
                    }
                    else if (face.Geometry is Inventor.BSplineSurface && IsEllipseMirror(face) && TryCreateMirrorBack(InventorSurfaceBody, face, out var mirrorBack))
                    {
                        // Ellipse mirrors whose topology TryCreateMirrorBack accepts become a
                        // revolve of the rim profile. Others continue to the generic branch.
                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays || FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                        {
                            GetFacets(face, mirrorBack);
                            GetStrokes(face, mirrorBack);
                        }

                        result.Features.Add(mirrorBack);
                    }
                    else
                    {
                        // Faces made by a revolve feature try to rebuild the revolve from a
                        // profile curve. If that yields nothing, the face ends in CreateFace
                        // below.
                        if ((face.NativeObject.CreatedByFeature is Inventor.RevolveFeature))
                        {
                            if (face.Geometry is Inventor.BSplineSurface)
                            {
                                // Only B-spline surfaces with a B-spline or elliptical edge are
                                // handled here. The first edge that gives a usable profile curve
                                // wins and the loop stops.
                                if (face.Edges.OfType<Edge>().Any(edge => edge.Geometry is Inventor.BSplineCurve || edge.Geometry is Inventor.EllipticalArc))
                                {
                                    GeometryDefinitions.RevolveFeature revolveFeature = null;

                                    foreach (Edge edge in face.Edges)
                                    {
                                        Inventor.BSplineCurve curve = null;

                                        // An elliptical edge is replaced by the matching edge of
                                        // the native face's NURBS alternate body, found by
                                        // position in the edge list.
                                        if (edge.Geometry is Inventor.EllipticalArc)
                                        {
                                            Edge nativeEdge = (edge as EdgeProxy).NativeObject;
                                            // Among the faces on this edge, the one with the
                                            // fewest edges is used, and the edge is found by its
                                            // index in that face's list. The alternate body must
                                            // list its edges in the same order for that index to
                                            // match.
                                            Inventor.Face nativeFace = nativeEdge.Faces.OfType<Inventor.Face>().OrderBy(fc => fc.Edges.Count).First();
                                            int nativeIndex = nativeFace.Edges.OfType<Edge>().ToList().IndexOf(nativeEdge);
                                            var nativeBody = (SurfaceBody)nativeFace.AlternateBody[SurfaceGeometryFormEnum.SurfaceGeometryForm_NURBS];
                                            Edge nativeAltEdge = nativeBody.Edges.OfType<Edge>().ToList()[nativeIndex];
                                            if (nativeAltEdge.Geometry is Inventor.BSplineCurve)
                                            {
                                                curve = nativeAltEdge.Geometry as Inventor.BSplineCurve;
                                            }
                                        }
                                        else if (edge.Geometry is Inventor.BSplineCurve && !IsClosedCurve(edge.Geometry as Inventor.BSplineCurve))
                                        {
                                            // An open B-spline edge is used directly through its
                                            // native edge; closed B-spline edges give no curve
                                            // here.
                                            curve = (edge as EdgeProxy).NativeObject.Geometry as Inventor.BSplineCurve;
                                        }

                                        if (curve != null)
                                        {
                                            // The profile comes from the chosen edge, while facets
                                            // and strokes are taken from the whole face.
                                            revolveFeature = CreateRevolveFeature(InventorSurfaceBody, face, curve);
                                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays || FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                                            {
                                                GetFacets(face, revolveFeature);
                                                GetStrokes(face, revolveFeature);
                                            }
                                            result.Features.Add(revolveFeature);
                                            break;
                                        }
                                    }

                                    // When no edge gave a curve, the face falls through to
                                    // CreateFace.
                                    if (revolveFeature != null) continue;
                                }
                            }
                            else if (face.Geometry is Inventor.Torus)
                            {
                                // A torus from a revolve becomes a revolve of its profile arc,
                                // taken from the sketch arc the face was created from.
                                Inventor.Arc2d torusProfileGeometry = null;
                                Inventor.PlanarSketch sk = null;

                                try
                                {
                                    if (face.NativeObject._CreatedFromCurve is Inventor.SketchArc)
                                    {
                                        var torusProfile = face.NativeObject._CreatedFromCurve as Inventor.SketchArc;
                                        torusProfileGeometry = torusProfile.Geometry;
                                        sk = torusProfile.Parent as PlanarSketch;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ex.LogException();
                                    // If reading the sketch arc throws, the revolve profile is
                                    // searched for a circular arc whose radius equals the torus
                                    // minor radius within 1e-5. The last matching arc is kept.
                                    double TOLERANCE = 0.00001;
                                    try
                                    {
                                        if (face.NativeObject.CreatedByFeature is Inventor.RevolveFeature feature)
                                        {
                                            var profile = feature.Profile;
                                            foreach (Inventor.ProfilePath path in profile)
                                                foreach (Inventor.ProfileEntity curve in path)
                                                {
                                                    if (curve.CurveType == Curve2dTypeEnum.kCircularArcCurve2d)
                                                    {
                                                        if (Math.Abs(Math.Abs((curve.Curve as Inventor.Arc2d).Radius) // prifile radius
                                                            - Math.Abs((face.Geometry as Inventor.Torus).MinorRadius)) // torus radius
                                                            < TOLERANCE)
                                                        {
                                                            torusProfileGeometry = curve.Curve as Inventor.Arc2d;
                                                            sk = profile.Parent as PlanarSketch;
                                                        }
                                                    }
                                                }
                                        }
                                    }
                                    catch (Exception ex2)
                                    {
                                        ex2.LogException();
                                    }
                                }

                                // The arc is turned into quadratic poles in model space by
                                // GetAlternateForm and revolved around the part's first revolve
                                // axis.
                                if (torusProfileGeometry != null && sk != null)
                                {
                                    GeometryDefinitions.BSplineCurve result3 = GetAlternateForm(ref torusProfileGeometry, sk);
                                    GeometryDefinitions.RevolveFeature result4 = CreateRevolveFeature(InventorSurfaceBody, face, result3);

                                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays || FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
                                    {
                                        GetFacets(face, result4);
                                        GetStrokes(face, result4);
                                    }

                                    result.Features.Add(result4);
                                    continue;
                                }
                            }
                        }
                        else if (face.Geometry is Inventor.Torus && face.Edges.Count == 2)
                        {
                            // A torus not made by a revolve and bounded by two circles is rebuilt
                            // as a revolve of a circular profile arc around the torus axis. No
                            // facets or strokes are computed on this path.
                            if (face.Edges.OfType<Edge>().All(edge => edge.Geometry is Inventor.Circle)) // can draw a half torus for Raytracing
                            {
                                double[] A = new double[3];
                                double[] B = new double[3];
                                double[] center = new double[3];
                                double[] circularPoint = new double[3];
                                double[] A1 = new double[3];
                                double r = 0;
                                double r1 = 0;
                                double rr = 0;
                                double R = 0;

                                (face.Geometry as Inventor.Torus).GetTorusData(ref center, ref A, out R, out r);
                                // circularTip is a point on the tube's centre circle: the torus
                                // centre moved by the major radius R along a direction
                                // perpendicular to the axis.
                                double[] perpendicular = GetPerpendicularVector(A);
                                double[] circularTip = FX64_Math.TranslatePoint(center, FX64_Math.SetVectorLength(perpendicular, R));

                                (face.Edges[1].Geometry as Inventor.Circle).GetCircleData(ref circularPoint, ref B, out r1);
                                (face.Edges[2].Geometry as Inventor.Circle).GetCircleData(ref A1, ref B, out rr);

                                // Each boundary circle's centre is moved by its own radius along
                                // the same direction. The angle between the vectors from
                                // circularTip to these two points becomes the sweep of the profile
                                // arc.
                                double[] tipOne = FX64_Math.TranslatePoint(circularPoint, FX64_Math.SetVectorLength(perpendicular, r1));
                                double[] tipSec = FX64_Math.TranslatePoint(A1, FX64_Math.SetVectorLength(perpendicular, rr));

                                var vecOne = FX64_Math.VectorTo(circularTip, tipOne);
                                var vecSec = FX64_Math.VectorTo(circularTip, tipSec);
                                var startAngleD = FX64_Math.AngleTo(vecOne, vecSec);

                                // A trial 3D arc from circularTip with that sweep tests on which
                                // side of the tube the face lies.
                                var startPoint = InvApp.TransientGeometry.CreatePoint(circularTip[0], circularTip[1], circularTip[2]);
                                var vectorZaxis = InvApp.TransientGeometry.CreateVector(vecOne[0], vecOne[1], vecOne[2]).AsUnitVector();
                                perpendicular = FX64_Math.CrossProduct(A, perpendicular);
                                var vectorYaxis = InvApp.TransientGeometry.CreateVector(perpendicular[0], perpendicular[1], perpendicular[2]).AsUnitVector();
                                var arc = InvApp.TransientGeometry.CreateArc3d(startPoint, vectorYaxis, vectorZaxis, Math.Abs(r), 0, startAngleD);

                                arc.Evaluator.GetParamExtents(out double start, out double end);

                                // C# precedence makes this start + (end / 2), which is the middle
                                // of the parameter range when start is 0.
                                double midpos = start + end / 2;
                                double[] midParam = new double[] { midpos };
                                double[] midpoint = new double[3];

                                arc.Evaluator.GetPointAtParam(ref midParam, ref midpoint);
                                var invMidPoint = InvApp.TransientGeometry.CreatePoint(midpoint[0], midpoint[1], midpoint[2]);
                                var pOnFace = face.GetClosestPointTo(invMidPoint);
                                // If the arc's midpoint is farther than 1e-6 from the face, the Y
                                // axis is reversed and the arc rebuilt. Only the reversed
                                // perpendicular carries on into the frame built below.
                                if (invMidPoint.DistanceTo(pOnFace) > 0.000001)
                                {
                                    perpendicular = FX64_Math.SetVectorLength(perpendicular, -1);
                                    vectorYaxis = InvApp.TransientGeometry.CreateVector(perpendicular[0], perpendicular[1], perpendicular[2]).AsUnitVector();
                                    arc = InvApp.TransientGeometry.CreateArc3d(startPoint, vectorYaxis, vectorZaxis, Math.Abs(r), 0, startAngleD);
                                    arc.Evaluator.GetParamExtents(out start, out end);
                                    midpos = start + end / 2;
                                    midParam = new double[] { midpos };
                                    midpoint = new double[3];
                                    arc.Evaluator.GetPointAtParam(ref midParam, ref midpoint);
                                }

                                // The frame is built from the unit start vector, the reversed
                                // perpendicular and their cross product, and it maps the 2D arc
                                // into model space.
                                vecOne = FX64_Math.SetVectorLength(vecOne, 1);
                                perpendicular = FX64_Math.SetVectorLength(perpendicular, -1);
                                var offset = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(perpendicular, vecOne), 1);

                                // The columns of the 4x4 matrix are offset, vecOne and
                                // perpendicular, with no translation. The arc origin is added
                                // separately after the transform.
                                double[] matrix = new double[]
                                {
                            offset[0], vecOne[0], perpendicular[0], 0,
                            offset[1], vecOne[1], perpendicular[1], 0,
                            offset[2], vecOne[2], perpendicular[2], 0,
                                0,     0,         0,            1
                                };

                                double[] arcOrigin = new double[] { circularTip[0], circularTip[1], circularTip[2] };

                                // A 2D arc of radius |r| around the origin, starting at π/2 and
                                // sweeping startAngleD, is the profile before it is placed.
                                var arc2d = InvApp.TransientGeometry.CreateArc2d(InvApp.TransientGeometry.CreatePoint2d(0, 0), Math.Abs(r),
                                                                                Math.PI / 2, startAngleD);
                                // GetAlternateForm returns its quadratic poles as 2D points. Each
                                // one is lifted to z 0, rotated by the matrix and moved to
                                // circularTip.
                                var Arcpoints = GetAlternateForm(ref arc2d);
                                List<double> Arc_32 = new List<double>();
                                foreach (var point in Arcpoints)
                                {
                                    double[] point_arr = FX64_Math.TransformVector(new double[] { point.X, point.Y, 0 }, matrix);
                                    point_arr = FX64_Math.TranslatePoint(point_arr, arcOrigin);
                                    Arc_32.AddRange(point_arr);
                                }

                                // The poles form an order-3 curve with one pole per three
                                // coordinates.
                                GeometryDefinitions.BSplineCurve Arc = new GeometryDefinitions.BSplineCurve()
                                {
                                    Poles = Arc_32.ToArray(),
                                    NumPoles = Arc_32.Count / 3,
                                    Order = 3,
                                };

                                // The revolve axis runs from the torus centre to the centre plus
                                // the axis vector A.
                                var tubeAxis = new GeometryDefinitions.LineSegment()
                                {
                                    StartPoint = center,
                                    EndPoint = FX64_Math.TranslatePoint(center, A),
                                };
                                GeometryDefinitions.RevolveFeature result4 = CreateRevolveFeature(InventorSurfaceBody, face, Arc, tubeAxis);
                                result.Features.Add(result4);
                                continue;
                            }
                        }

                        // Generic path: any face not taken by a special case becomes an analytic
                        // face with its boundaries.
                        GeometryDefinitions.Face result2 = CreateFace(face);
                        result.Faces.Add(result2);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the cross product of the input with the first coordinate axis (x, then y, then
        /// z) that it meets at an angle strictly between 45° and 135°. The result is not
        /// normalized. With the usual angle, a nonzero vector always meets one axis in that range,
        /// because some component's square is at most a third of the squared length. Example: (0,
        /// 0, 1) meets x at 90°, giving (0, 1, 0).
        /// </summary>
        private static double[] GetPerpendicularVector(double[] inputVector)
        {
            double[] axis = new double[] { 1, 0, 0 };
            double angle = FX64_Math.AngleTo(inputVector, axis);
            if (angle > Math.PI / 4 && angle < 3 * Math.PI / 4)
                return FX64_Math.CrossProduct(inputVector, axis);

            axis = new double[] { 0, 1, 0 };
            angle = FX64_Math.AngleTo(inputVector, axis);
            if (angle > Math.PI / 4 && angle < 3 * Math.PI / 4)
                return FX64_Math.CrossProduct(inputVector, axis);

            axis = new double[] { 0, 0, 1 };
            angle = FX64_Math.AngleTo(inputVector, axis);
            if (angle > Math.PI / 4 && angle < 3 * Math.PI / 4)
                return FX64_Math.CrossProduct(inputVector, axis);

            throw new Exception("GetPerpendicularVector failed");
        }

        /// <summary>
        /// True for faces whose native object carries LensArrayRect_Front, and with bothSides also
        /// for LensArrayRect_Back. A face without the FX64_Optic_Attributes set is never a
        /// lens-array face.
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
        /// Scattering weight from the face attributes, parsed with the current culture. It is 100
        /// when there is no attribute set or no ScatteringWeight.
        /// </summary>
        private static double ScatteringOf(Inventor.AttributeSet faceAttributes)
        {
            if ((faceAttributes == null) || (!faceAttributes.NameIsUsed["ScatteringWeight"])) return 100;
            return Convert.ToDouble(faceAttributes["ScatteringWeight"].Value);
        }

        private static GeometryDefinitions.AsphereFeature CreateAsphereFeature(FaceProxy face)
        {
            // Reads the asphere definition from the part's parameters Aperture, ConicConstant, R0
            // and a1 to a8, the latter stored at indices 0 to 7. Each value is converted with the
            // invariant culture.
            var aspheredef = face.ContainingOccurrence.Definition as PartComponentDefinition;

            GeometryDefinitions.AsphereFeature result = new GeometryDefinitions.AsphereFeature();
            result.ApertureRadius = Convert.ToDouble(aspheredef.Parameters["Aperture"].Value, InvariantCulture);
            result.Kappa = Convert.ToDouble(aspheredef.Parameters["ConicConstant"].Value, InvariantCulture);
            result.Radius = Convert.ToDouble(aspheredef.Parameters["R0"].Value, InvariantCulture);

            result.AsphereCoefficients = new double[8];
            result.AsphereCoefficients[0] = Convert.ToDouble(aspheredef.Parameters["a1"].Value, InvariantCulture);
            result.AsphereCoefficients[1] = Convert.ToDouble(aspheredef.Parameters["a2"].Value, InvariantCulture);
            result.AsphereCoefficients[2] = Convert.ToDouble(aspheredef.Parameters["a3"].Value, InvariantCulture);
            result.AsphereCoefficients[3] = Convert.ToDouble(aspheredef.Parameters["a4"].Value, InvariantCulture);
            result.AsphereCoefficients[4] = Convert.ToDouble(aspheredef.Parameters["a5"].Value, InvariantCulture);
            result.AsphereCoefficients[5] = Convert.ToDouble(aspheredef.Parameters["a6"].Value, InvariantCulture);
            result.AsphereCoefficients[6] = Convert.ToDouble(aspheredef.Parameters["a7"].Value, InvariantCulture);
            result.AsphereCoefficients[7] = Convert.ToDouble(aspheredef.Parameters["a8"].Value, InvariantCulture);

            AttributeSet faceAttributes = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                          face.AttributeSets["FX64_Optic_Attributes"] : null;

            AttributeSet occAttributes = face.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                         face.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;
            OpticalProperties optparameters = new OpticalProperties();
            // Same material rule as the other features: the name is not "-" or empty and is found
            // by exact or trimmed name, with the index then taken by trimmed name.
            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                                occAttributes["FX64_Material"].Value.ToString() != "-" &&
                                occAttributes["FX64_Material"].Value.ToString() != "" &&
                                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) || tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim())))
            {
                optparameters.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }

            optparameters.Coating = CreateCoating(faceAttributes);
            optparameters.Scattering = ScatteringOf(faceAttributes);
            result.OpticalProperties = optparameters;
            if (optparameters.Coating != null)
                result.PropagationMechanism = optparameters.Coating.PropagationMechanism;
            else
                result.PropagationMechanism = Coating.PropagationMechanismEnum.Absorption;

            return result;
        }

        /// <summary>
        /// Sets coating, material, scattering and propagation mechanism for ani Inventor revolving feature
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="InventorSurfaceBody"></param>
        /// <param name="face"></param>
        private static void SetRevolveProperties(GeometryDefinitions.RevolveFeature rf, SurfaceBodyProxy InventorSurfaceBody, FaceProxy face)
        {
            // Shared by TryCreateMirrorBack and the four-argument CreateRevolveFeature. The
            // material comes from the occurrence, coating and scattering come from the face, and
            // the propagation mechanism is Absorption when no coating is set.
            AttributeSet faceAttributes = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                          face.AttributeSets["FX64_Optic_Attributes"] : null;

            AttributeSet occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                         InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

            OpticalProperties optparameters = new OpticalProperties();
            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                                occAttributes["FX64_Material"].Value.ToString() != "-" &&
                                occAttributes["FX64_Material"].Value.ToString() != "" &&
                                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) || tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim())))
            {
                optparameters.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }

            optparameters.Coating = CreateCoating(faceAttributes);
            optparameters.Scattering = ScatteringOf(faceAttributes);
            rf.OpticalProperties = optparameters;
            if (optparameters.Coating != null)
                rf.PropagationMechanism = optparameters.Coating.PropagationMechanism;
            else
                rf.PropagationMechanism = Coating.PropagationMechanismEnum.Absorption;
        }

        /// <summary>
        /// Alternative mirror construction - see "FX64_Type"
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        private static bool IsEllipseMirror(FaceProxy face) => face.ContainingOccurrence.GetAttribute<string>("FX64_Type", "") == "Ellipse";

        /// <summary>
        /// Decides whether a closed B-spline is really a circle by sampling 120 points. The centre
        /// is the midpoint of the points' bounding box, and the normal comes from two chords. The
        /// curve is rejected when the chords are nearly parallel, when any point lies more than
        /// 1e-4 off the plane, or when the distances to the centre differ by more than 0.002.
        /// Example: a true circle of radius 5 gives equal distances and radius 5.
        /// </summary>
        private static bool TryCircle(Inventor.BSplineCurve curve, out GeometryDefinitions.Circle circle)
        {
            circle = null;
            if (!IsClosedCurve(curve)) return false;
            curve.Evaluator.GetParamExtents(out double startParam, out double endParam);
            double[] param = new double[120];
            // Parameters run from start to just below end, since i/120 stays below 1; on a closed
            // curve the end point would repeat the start.
            for (int i = 0; i < 120; ++i) param[i] = startParam + (endParam - startParam) * i / 120;
            // Three coordinates per point, so 360 values for 120 points.
            var points = new double[360];
            curve.Evaluator.GetPointAtParam(ref param, ref points);

            double[] Point(int i) => new double[] { points[3 * i], points[3 * i + 1], points[3 * i + 2] };
            double[] Minus(double[] p, double[] q) => new double[] { p[0] - q[0], p[1] - q[1], p[2] - q[2] };

            // Per axis, the centre is the midpoint between the smallest and largest sampled
            // coordinate.
            var center = new double[3];
            for (int axis = 0; axis < 3; ++axis)
            {
                double min = double.MaxValue, max = double.MinValue;
                for (int i = 0; i < 120; ++i) { min = Math.Min(min, points[3 * i + axis]); max = Math.Max(max, points[3 * i + axis]); }
                center[axis] = (min + max) / 2;
            }

            double Dot(double[] p, double[] q) => p[0] * q[0] + p[1] * q[1] + p[2] * q[2];

            // Chords from point 0 to points 40 and 80, a third and two thirds along the curve,
            // span the curve's plane.
            var a = Minus(Point(40), Point(0));
            var b = Minus(Point(80), Point(0));
            var normal = new double[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
            double length = Math.Sqrt(Dot(normal, normal));
            // Nearly parallel chords give no usable normal.
            if (length < 1e-8) return false;
            for (int i = 0; i < 3; ++i) normal[i] /= length;

            double min2 = double.MaxValue, max2 = 0, sum = 0;
            for (int i = 0; i < 120; ++i)
            {
                var q = Minus(Point(i), center);
                // Every sample must lie within 1e-4 of the plane through point 0.
                if (Math.Abs(Dot(Minus(Point(i), Point(0)), normal)) > 1e-4) return false;
                double r = Math.Sqrt(Dot(q, q));
                min2 = Math.Min(min2, r); max2 = Math.Max(max2, r); sum += r;
            }
            if (max2 - min2 > 0.002) return false;  // not circular: edge is elliptical again
            // The radius is the mean of the 120 distances. Centre, normal and radius are rounded
            // like the other exported geometry.
            double radius = sum / 120;
            GeometryDefinitions.Geometry.Round(ref center);
            GeometryDefinitions.Geometry.Round(ref normal);
            GeometryDefinitions.Geometry.Round(ref radius);
            circle = new GeometryDefinitions.Circle() { Center = center, AxisVector = normal, Radius = radius };
            return true;
        }

        /// <summary>
        /// Accepts a mirror face whose native edges are circles, closed B-splines that TryCircle
        /// accepts, and exactly one line segment or open B-spline as the rim. Anything else returns
        /// false, and the face takes the generic path. The rim becomes the revolve profile, and the
        /// circle gives the axis.
        /// </summary>
        private static bool TryCreateMirrorBack(SurfaceBodyProxy InventorSurfaceBody, FaceProxy face, out GeometryDefinitions.RevolveFeature feature)
        {
            feature = null;
            GeometryDefinitions.Circle diskEdge = null;
            Edge rim = null;

            foreach (Edge edge in face.NativeObject.Edges)
            {
                // A later circle edge replaces an earlier one, so the last circle seen sets the
                // axis.
                if (edge.GeometryType == CurveTypeEnum.kCircleCurve) { diskEdge = CreateCircle(edge); continue; }
                if (edge.GeometryType == CurveTypeEnum.kBSplineCurve && IsClosedCurve(edge.Geometry as Inventor.BSplineCurve))
                {
                    // A closed B-spline that is not circular rejects the whole face.
                    if (!TryCircle(edge.Geometry as Inventor.BSplineCurve, out var rimCircle)) return false;
                    diskEdge = rimCircle;
                    continue;
                }
                // Only the first line or open B-spline can be the rim; a second one reaches the
                // return false.
                if (rim == null && (edge.GeometryType == CurveTypeEnum.kLineSegmentCurve || edge.GeometryType == CurveTypeEnum.kBSplineCurve)) { rim = edge; continue; }
                return false;
            }
            if (diskEdge == null || rim == null)
                return false; // unexpected topology, fall through to the generic path

            // profile of the curved wall (should be a circular arc); as a polyline as fallback
            var profile = new List<GeometryDefinitions.CurveGeometry>();
            if (rim.GeometryType == CurveTypeEnum.kLineSegmentCurve)
                profile.Add(CreateLineSegment(rim));
            else
            {
                // A B-spline rim is stroked into line segments with a chord tolerance of 0.001.
                var strokeCurve = InvApp.TransientGeometry.CreatePolyline3dFromCurve(rim.Geometry, 0.001);
                double[] points = new double[0];
                strokeCurve.GetPoints(out points);
                // Consecutive stroke points form the segments, so n points give n−1 segments.
                for (int i = 1; i < strokeCurve.PointCount; i++)
                {
                    profile.Add(new GeometryDefinitions.LineSegment()
                    {
                        StartPoint = new double[] { points[(i - 1) * 3], points[(i - 1) * 3 + 1], points[(i - 1) * 3 + 2] },
                        EndPoint = new double[] { points[i * 3], points[i * 3 + 1], points[i * 3 + 2] }
                    });
                }
            }

            // The axis runs from the disk centre to the centre plus the circle's axis vector.
            feature = new GeometryDefinitions.RevolveFeature()
            {
                IdAttribute = CreateIdAttribute(face),
                Profile = profile,
                RotationAxis = new GeometryDefinitions.LineSegment()
                {
                    StartPoint = diskEdge.Center,
                    EndPoint = new double[] { diskEdge.Center[0] + diskEdge.AxisVector[0], diskEdge.Center[1] + diskEdge.AxisVector[1], diskEdge.Center[2] + diskEdge.AxisVector[2] }
                }
            };

            // Material, coating, scattering and propagation are set as for every revolve, from the
            // face and its occurrence.
            SetRevolveProperties(feature, InventorSurfaceBody, face);
            return true;
        }

        private static GeometryDefinitions.RevolveFeature CreateRevolveFeature(SurfaceBodyProxy InventorSurfaceBody,
                                                                               FaceProxy face,
                                                                               Inventor.BSplineCurve edgeProfile)
        {
            // Builds a revolve from an Inventor B-spline profile. The conversion keeps the rounded
            // poles, knots, weights and the curve's order.
            var BSplineCurve = CreateBSplineCurve(edgeProfile);

            // Curves of order above 3 are stroked into line segments with the LineSegmentTolerance
            // setting, and the optical properties are set inline. Lower orders go to the
            // GeometryDefinitions overload.
            if (BSplineCurve.Order > 3)
            {
                GeometryDefinitions.RevolveFeature result = new GeometryDefinitions.RevolveFeature();

                PartComponentDefinition def = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;
                var Features = def.Features;
                // The axis always comes from the part's first revolve feature, and only when its
                // axis entity is a sketch line; otherwise an empty LineSegment is stored.
                Inventor.RevolveFeature InventorRevolve = Features.RevolveFeatures[1];

                result.Profile = new List<GeometryDefinitions.CurveGeometry>();
                result.IdAttribute = CreateIdAttribute(face);
                // Stroking works on the Inventor curve, not on the converted copy.
                Polyline3d polyline = InvApp.TransientGeometry.CreatePolyline3dFromCurve(edgeProfile, FX64_Utility.LambdaSpectApplication.GeneralSettings.LineSegmentTolerance);
                GeometryDefinitions.LineSegment edge = null;
                double[] points = new double[0];
                polyline.GetPoints(out points);

                // Point i−1 to point i becomes one segment, so n stroke points give n−1 segments.
                for (int i = 1; i < polyline.PointCount; i++)
                {
                    edge = new GeometryDefinitions.LineSegment();
                    edge.StartPoint = new double[] { points[(i - 1) * 3], points[(i - 1) * 3 + 1], points[(i - 1) * 3 + 2] };
                    edge.EndPoint = new double[] { points[i * 3], points[i * 3 + 1], points[i * 3 + 2] };
                    result.Profile.Add(edge);
                }

                GeometryDefinitions.LineSegment axis = new GeometryDefinitions.LineSegment();
                if (InventorRevolve.AxisEntity is SketchLine)
                {
                    axis = CreateLineSegment((InventorRevolve.AxisEntity as SketchLine).Geometry3d);
                }
                result.RotationAxis = axis;

                //handle coating and material of face
                AttributeSet faceAttributes = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                              face.AttributeSets["FX64_Optic_Attributes"] : null;

                AttributeSet occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                             InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

                OpticalProperties optparameters = new OpticalProperties();
                // Material, coating and scattering follow the same rules as SetRevolveProperties.
                if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                                    occAttributes["FX64_Material"].Value.ToString() != "-" &&
                                    occAttributes["FX64_Material"].Value.ToString() != "" &&
                                    (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) || tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim())))
                {
                    optparameters.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
                }

                optparameters.Coating = CreateCoating(faceAttributes);
                optparameters.Scattering = ScatteringOf(faceAttributes);
                result.OpticalProperties = optparameters;
                if (optparameters.Coating != null)
                    result.PropagationMechanism = optparameters.Coating.PropagationMechanism;
                else
                    result.PropagationMechanism = Coating.PropagationMechanismEnum.Absorption;

                return result;
            }

            // Order 3 or less: the curve stays a curve, and the three-argument overload looks up
            // the revolve axis.
            return CreateRevolveFeature(InventorSurfaceBody, face, BSplineCurve);
        }

        [Obsolete]
        private static GeometryDefinitions.RevolveFeature CreateConeAsRevolveFeature(SurfaceBodyProxy InventorSurfaceBody,
                                                                                     FaceProxy face,
                                                                                     SketchLineProxy profileLine)
        {
            // first we need an easily usable form of the information we got
            GeometryDefinitions.RevolveFeature revolveFeature = new GeometryDefinitions.RevolveFeature();

            // The cone's profile is the sketch line it was revolved from, followed by a short
            // segment at the line's end point that is perpendicular to the line and lies in the
            // plane of line and axis.
            var InventorDef = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;
            var Features = InventorDef.Features;
            Inventor.RevolveFeature InventorRevolve = Features.RevolveFeatures[1];

            revolveFeature.Profile = new List<GeometryDefinitions.CurveGeometry>();
            revolveFeature.IdAttribute = CreateIdAttribute(face);

            GeometryDefinitions.LineSegment profileLineProx = new GeometryDefinitions.LineSegment();
            double[] startPoint = new double[3];
            double[] endPoint = new double[3];
            // The 3D points of the native sketch line's end points are used.
            profileLine.NativeObject.StartSketchPoint.Geometry3d.GetPointData(ref startPoint);
            profileLine.NativeObject.EndSketchPoint.Geometry3d.GetPointData(ref endPoint);

            profileLineProx.StartPoint = startPoint;
            profileLineProx.EndPoint = endPoint;

            // The sketch line itself is the first profile element.
            revolveFeature.Profile.Add(profileLineProx);

            GeometryDefinitions.LineSegment axis = new GeometryDefinitions.LineSegment();

            if (InventorRevolve.AxisEntity is SketchLine)
            {
                axis = CreateLineSegment((InventorRevolve.AxisEntity as SketchLine).Geometry3d);
            }

            // add a segment orthogonal to the profile
            double[] profile = FX64_Math.VectorTo(startPoint, endPoint);
            double[] axis_toRotate = FX64_Math.VectorTo(axis.StartPoint, axis.EndPoint);
            // profile × axis is normal to the plane of profile and axis; crossing the profile with
            // that normal gives a direction in that plane, perpendicular to the profile.
            double[] temporary = FX64_Math.CrossProduct(profile, axis_toRotate);
            double[] orthogonal = FX64_Math.CrossProduct(profile, temporary);
            // Scaled to length 1, so the added segment is one unit long.
            orthogonal = FX64_Math.SetVectorLength(orthogonal, 1.0f);
            GeometryDefinitions.LineSegment orthogonalLineSegmentProx = new GeometryDefinitions.LineSegment();
            orthogonalLineSegmentProx.StartPoint = endPoint;
            orthogonalLineSegmentProx.EndPoint = FX64_Math.TranslatePoint(endPoint, orthogonal);
            revolveFeature.Profile.Add(orthogonalLineSegmentProx);

            revolveFeature.RotationAxis = axis;

            //handle coating and material of face
            AttributeSet faceAttributes = face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                          face.AttributeSets["FX64_Optic_Attributes"] : null;

            AttributeSet occAttributes = InventorSurfaceBody.ContainingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                         InventorSurfaceBody.ContainingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

            OpticalProperties optparameters = new OpticalProperties();
            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                                occAttributes["FX64_Material"].Value.ToString() != "-" &&
                                occAttributes["FX64_Material"].Value.ToString() != "" &&
                                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) || tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim())))
            {
                optparameters.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }

            optparameters.Coating = CreateCoating(faceAttributes);
            optparameters.Scattering = ScatteringOf(faceAttributes);
            revolveFeature.OpticalProperties = optparameters;
            if (optparameters.Coating != null)
                revolveFeature.PropagationMechanism = optparameters.Coating.PropagationMechanism;
            else
                revolveFeature.PropagationMechanism = Coating.PropagationMechanismEnum.Absorption;

            return revolveFeature;
        }

        private static GeometryDefinitions.RevolveFeature CreateRevolveFeature(SurfaceBodyProxy InventorSurfaceBody,
                                                                               FaceProxy face, GeometryDefinitions.BSplineCurve edgeProfile)
        {
            PartComponentDefinition def = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;
            var Features = def.Features;
            // Only RevolveFeatures[1] is read, whichever revolve produced the face; collections
            // are 1-based.
            Inventor.RevolveFeature InventorRevolve = Features.RevolveFeatures[1];

            GeometryDefinitions.LineSegment axis = new GeometryDefinitions.LineSegment();
            if (InventorRevolve.AxisEntity is SketchLine)
            {
                axis = CreateLineSegment((InventorRevolve.AxisEntity as SketchLine).Geometry3d);
            }

            // A non-sketch-line axis entity leaves an empty LineSegment as the axis.
            return CreateRevolveFeature(InventorSurfaceBody, face, edgeProfile, axis);
        }

        private static GeometryDefinitions.RevolveFeature CreateRevolveFeature(SurfaceBodyProxy InventorSurfaceBody,
                                                                               FaceProxy face,
                                                                               GeometryDefinitions.BSplineCurve edgeProfile,
                                                                               GeometryDefinitions.LineSegment revolveAxis)
        {
            // Builds the revolve from a GeometryDefinitions B-spline and an axis. Collinear poles
            // are thinned first, and a profile left with three collinear poles is exported as a
            // straight line segment instead of a curve.
            GeometryDefinitions.RevolveFeature result = new GeometryDefinitions.RevolveFeature();

            var InventorDef = InventorSurfaceBody.ComponentDefinition as PartComponentDefinition;

            result.Profile = new List<GeometryDefinitions.CurveGeometry>();
            result.IdAttribute = CreateIdAttribute(face);

            // drop collinear pole pairs; three collinear poles form a straight profile
            List<double> poles = edgeProfile.Poles.ToList();
            bool isStraight = false;
            // Angle tolerance, in radians, between consecutive pole chords.
            double angleTolerance = 0.0001;
            // The window steps over two poles (6 values) and looks at three poles. When they are
            // collinear, the middle and last poles are removed and the same start is checked
            // again. Example: five collinear poles P0..P4 become P0, P3, P4 after one removal; at
            // three poles the profile is then declared straight from P0 to P4.
            for (int i = 0; i < poles.Count; i += 6)
            {
                // Stops once fewer than three poles remain from position i.
                if (i + 9 > poles.Count)
                    break;

                double[] first = new double[] { poles[i], poles[i + 1], poles[i + 2] };
                double[] middle = new double[] { poles[i + 3], poles[i + 4], poles[i + 5] };
                double[] last = new double[] { poles[i + 6], poles[i + 7], poles[i + 8] };

                if (FX64_Math.AngleTo(FX64_Math.VectorTo(first, middle), FX64_Math.VectorTo(middle, last)) < angleTolerance)
                {
                    if (poles.Count == 9)
                    {
                        isStraight = true;
                        break;
                    }

                    poles.RemoveRange(i + 3, 6);
                    // Undoes the loop's step so the same start pole is checked against its new
                    // neighbours.
                    i -= 6;
                }
            }
            // The thinned poles are written back into the caller's curve object.
            edgeProfile.Poles = poles.ToArray();

            // Otherwise the whole thinned curve is the only profile element.
            if (isStraight)
            {
                GeometryDefinitions.LineSegment line = new GeometryDefinitions.LineSegment();
                line.GeometryType = GeometryDefinitions.Geometry.CurveTypesEnum.LineSegment;
                // With three poles left, the segment runs from the first to the third.
                line.StartPoint = new double[] { poles[0], poles[1], poles[2] };
                line.EndPoint = new double[] { poles[6], poles[7], poles[8] };
                result.Profile.Add(line);
            }
            else
            {
                result.Profile.Add(edgeProfile);
            }

            GeometryDefinitions.LineSegment axis = revolveAxis;
            result.RotationAxis = axis;

            SetRevolveProperties(result, InventorSurfaceBody, face);

            return result;
        }

        /// <summary>
        /// Converts a sketch arc into quadratic rational Bezier poles in model space. The sweep is
        /// split into n equal segments, n = (int)(1.5·sweep/π + 1), so a quarter turn gives 1, a
        /// half turn 2 and a full turn 4. Each segment stores its start point and its middle
        /// control point, and the arc's end point closes the list, giving 2n+1 poles.
        /// </summary>
        private static GeometryDefinitions.BSplineCurve GetAlternateForm(ref Inventor.Arc2d torusProfileGeometry, PlanarSketch planarSketch)
        {
            List<double> arr32 = new List<double>();

            double[] center = new double[2];
            double r;
            double alpha0;
            double alpha1;
            // GetArcData gives the centre, the radius, the start angle alpha0 and the sweep
            // alpha1.
            torusProfileGeometry.GetArcData(ref center, out r, out alpha0, out alpha1);
            double centerX = center[0];
            double centerY = center[1];

            double x0 = centerX + r * Math.Cos(alpha0);
            double y0 = centerY + r * Math.Sin(alpha0);

            Inventor.Point2d pnt2d = InvApp.TransientGeometry.CreatePoint2d(0, 0);
            Inventor.Point pnt = InvApp.TransientGeometry.CreatePoint(0, 0, 0);
            int n = (int)(3.0 / 2.0 * alpha1 / Math.PI + 1);

            // 2n+1 entries: a start point and a control point per segment, plus the final end
            // point.
            double[] xp = new double[n * 2 + 1];
            double[] yp = new double[n * 2 + 1];
            double[] w = new double[n * 2 + 1];

            double deltaX = x0 - centerX;
            double deltaY = y0 - centerY;
            // rr and phi0 recover the radius and the start angle, with Atan2 giving the angle in
            // (−π, π].
            double rr = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            double phi0 = Math.Atan2(deltaY, deltaX);

            double xb = 0, yb = 0, wb = 0;
            double dalpha = alpha1 / n;
            // CircleAsBezier gives the middle control point of a unit arc from angle 0 to dalpha.
            // Each loop step rotates it by phi, scales it by rr and moves it to the centre.
            CircleAsBezier(Math.Cos(dalpha), 1.0, ref xb, ref yb, ref wb);

            double phi = phi0;
            double x1, y1, x2, y2;
            double myCosAlpha = 0.0;
            double mySinAlpha = 0.0;
            // Segment i starts at angle phi0 + i·dalpha.
            for (int i = 0; i < n; ++i)
            {
                myCosAlpha = Math.Cos(phi);
                mySinAlpha = Math.Sin(phi);
                x1 = myCosAlpha * rr + centerX;
                y1 = mySinAlpha * rr + centerY;
                // The middle control point rotated by phi: the standard 2D rotation of (xb, yb).
                x2 = (myCosAlpha * xb - mySinAlpha * yb) * rr + centerX;
                y2 = (myCosAlpha * yb + mySinAlpha * xb) * rr + centerY;
                xp[2 * i] = x1;
                yp[2 * i] = y1;
                w[2 * i] = 2;
                xp[2 * i + 1] = x2;
                yp[2 * i + 1] = y2;
                w[2 * i + 1] = wb;
                phi += dalpha;
            }
            // After the loop, phi equals phi0 + alpha1, the end of the arc.
            myCosAlpha = Math.Cos(phi);
            mySinAlpha = Math.Sin(phi);
            xp[2 * n] = myCosAlpha * rr + centerX;
            yp[2 * n] = mySinAlpha * rr + centerY;
            w[2 * n] = 0;

            // 2d sketch points to 3d model points
            for (int i = 0; i < xp.Length; i++)
            {
                // Each 2D pole is mapped into model space through the sketch; pnt2d is reused for
                // every point.
                pnt2d.X = xp[i];
                pnt2d.Y = yp[i];
                pnt = planarSketch.SketchToModelSpace(pnt2d);

                arr32.Add(pnt.X);
                arr32.Add(pnt.Y);
                arr32.Add(pnt.Z);
            }

            // Only the pole positions are returned, with order 3 and three coordinates per pole.
            return new GeometryDefinitions.BSplineCurve()
            {
                Poles = arr32.ToArray(),
                NumPoles = arr32.Count / 3,
                Order = 3
            };
        }

        /// <summary>
        /// Same arc split as the overload above, but the poles are returned as 2D points in the
        /// arc's own plane instead of being mapped through a sketch.
        /// </summary>
        private static List<Inventor.Point2d> GetAlternateForm(ref Inventor.Arc2d torusProfileGeometry)
        {
            double[] center = new double[2];
            double r;
            double alpha0;
            double alpha1;
            torusProfileGeometry.GetArcData(ref center, out r, out alpha0, out alpha1);
            double centerX = center[0];
            double centerY = center[1];

            double x0 = centerX + r * Math.Cos(alpha0);
            double y0 = centerY + r * Math.Sin(alpha0);

            Inventor.Point2d pnt2d = InvApp.TransientGeometry.CreatePoint2d(0, 0);
            var points = new List<Inventor.Point2d>();
            int n = (int)(3.0 / 2.0 * alpha1 / Math.PI + 1);

            double[] xp = new double[n * 2 + 1];
            double[] yp = new double[n * 2 + 1];
            double[] w = new double[n * 2 + 1];

            double deltaX = x0 - centerX;
            double deltaY = y0 - centerY;
            double rr = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            double phi0 = Math.Atan2(deltaY, deltaX);

            double xb = 0, yb = 0, wb = 0;
            double dalpha = alpha1 / n;
            CircleAsBezier(Math.Cos(dalpha), 1.0, ref xb, ref yb, ref wb);

            double phi = phi0;
            double x1, y1, x2, y2;
            double myCosAlpha = 0.0;
            double mySinAlpha = 0.0;
            for (int i = 0; i < n; ++i)
            {
                myCosAlpha = Math.Cos(phi);
                mySinAlpha = Math.Sin(phi);
                x1 = myCosAlpha * rr + centerX;
                y1 = mySinAlpha * rr + centerY;
                x2 = (myCosAlpha * xb - mySinAlpha * yb) * rr + centerX;
                y2 = (myCosAlpha * yb + mySinAlpha * xb) * rr + centerY;
                xp[2 * i] = x1;
                yp[2 * i] = y1;
                w[2 * i] = 2;
                xp[2 * i + 1] = x2;
                yp[2 * i + 1] = y2;
                w[2 * i + 1] = wb;
                phi += dalpha;
            }
            myCosAlpha = Math.Cos(phi);
            mySinAlpha = Math.Sin(phi);
            xp[2 * n] = myCosAlpha * rr + centerX;
            yp[2 * n] = mySinAlpha * rr + centerY;
            w[2 * n] = 0;

            for (int i = 0; i < xp.Length; i++)
            {
                // A new Point2d per pole, so the returned points do not share one object.
                pnt2d = InvApp.TransientGeometry.CreatePoint2d(xp[i], yp[i]);
                points.Add(pnt2d);
            }

            return points;
        }

        /// <summary>
        /// True when both coordinates differ by at most TAU_EPS (1e-10).
        /// </summary>
        private static bool PointsCoincident(double x1, double y1, double x2, double y2)
        {
            return Math.Abs(x1 - x2) <= TAU_EPS && Math.Abs(y1 - y2) <= TAU_EPS;
        }

        /// <summary>
        /// For two points on the unit circle given by their x values (x0 and x1, both in the upper
        /// half), returns the middle control point (xb, yb) where the tangents meet and the weight
        /// w that puts the curve's midpoint on the circle. Example: x0 0 and x1 1, a quarter turn,
        /// give control point (1, 1) and weight about 0.707.
        /// </summary>
        static void CircleAsBezier(double x0, double x1, ref double xb, ref double yb, ref double w)
        {
            double sin0 = Math.Sqrt((1 - x0) * (1 + x0));
            double sin1 = Math.Sqrt((1 - x1) * (1 + x1));
            // Intersection of the tangents at the two points; with x1 = 1 this is (1, tan of half
            // the arc angle).
            xb = (sin1 - sin0) / (x0 * sin1 - x1 * sin0);
            yb = (x0 - x1) / (x0 * sin1 - x1 * sin0);

            double xm = 0.5 * (x0 + x1);
            double ym = 0.5 * (sin0 + sin1);
            double xo_m = xb - xm;
            double yo_m = yb - ym;
            // The rational curve's midpoint is M + s(P1 − M) with s = w/(1+w), where M is the
            // chord midpoint and P1 the control point. Requiring it to lie on the unit circle
            // gives s² + tmpB·s + tmpC = 0, with dOverR2 = |P1 − M|².
            double dOverR2 = xo_m * xo_m + yo_m * yo_m;

            double tmpB = 2.0 * (xo_m * xm + yo_m * ym) / dOverR2;
            double tmpC = (xm * xm + ym * ym - 1.0) / dOverR2;

            // The positive root is s, and w = s/(1 − s). In the quarter-turn example, tmpB 2 and
            // tmpC −1 give s ≈ 0.414 and w ≈ 0.707.
            double w2 = 0.5 * (-tmpB + Math.Sqrt(tmpB * tmpB - 4.0 * tmpC));
            w = w2 / (1.0 - w2);
        }

        [Obsolete]
        internal static GeometryDefinitions.Face CreateDetectorFace(PlanarSketch DetectorSketch, ComponentOccurrence occ)
        {
            // Builds a detector face from the first sketch image of a detector sketch: a plane
            // from CreatePlane, one boundary segment per sketch line, extents in sketch
            // coordinates and a rectangle frame in assembly coordinates.
            GeometryDefinitions.Face detectorFace = new GeometryDefinitions.Face();
            double xLength = 0;
            double yLength = 0;

            detectorFace.IdAttribute = CreateIdAttribute(occ);

            detectorFace.OpticalProperties = new OpticalProperties();
            detectorFace.OpticalProperties.Detector = new GeometryDefinitions.Detector();
            // The detector face's propagation is fixed to DetectorInVacuum.
            detectorFace.PropagationMechanism = Coating.PropagationMechanismEnum.DetectorInVacuum;
            detectorFace.Geometry = CreatePlane(DetectorSketch, occ);


            foreach (object boundaryEdges in DetectorSketch.SketchImages[1].BoundaryGeometry)
            {
                if (boundaryEdges is SketchLine)
                {
                    // The first line whose end points share a Y value sets yLength, and the first
                    // one sharing an X value sets xLength. Later lines leave them unchanged once
                    // they are nonzero.
                    SketchLine sl = boundaryEdges as SketchLine;
                    // calculate the length of the two generating lines
                    if (yLength == 0)
                        if (Math.Abs(sl.StartSketchPoint.Geometry.Y - sl.EndSketchPoint.Geometry.Y) < 0.00001)
                            yLength = sl.StartSketchPoint.Geometry.DistanceTo(sl.EndSketchPoint.Geometry);
                    if (xLength == 0)
                        if (Math.Abs(sl.StartSketchPoint.Geometry.X - sl.EndSketchPoint.Geometry.X) < 0.00001)
                            xLength = sl.StartSketchPoint.Geometry.DistanceTo(sl.EndSketchPoint.Geometry);

                    double[] start = new double[0];
                    double[] end = new double[0];
                    // Boundary points are mapped to model space through the sketch but are not
                    // moved by the occurrence transformation, unlike the frame points below.
                    Inventor.Point startpoint = DetectorSketch.SketchToModelSpace(sl.StartSketchPoint.Geometry);
                    Inventor.Point endpoint = DetectorSketch.SketchToModelSpace(sl.EndSketchPoint.Geometry);


                    startpoint.GetPointData(ref start);
                    endpoint.GetPointData(ref end);

                    Geometry.Round(ref start);
                    Geometry.Round(ref end);
                    detectorFace.Boundaries.Add(new GeometryDefinitions.LineSegment() { StartPoint = start, EndPoint = end });
                }
            }

            // Extents are the minimum and maximum sketch coordinates over all line end points. Max
            // and Min throw when the image has no sketch lines.
            var allxCoordinates = DetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.X, sl.EndSketchPoint.Geometry.X });
            var allyCoordinates = DetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.Y, sl.EndSketchPoint.Geometry.Y });

            double doubleValue = allxCoordinates.Max();
            Geometry.Round(ref doubleValue);
            detectorFace.OpticalProperties.Detector.ExtentsMaxX = doubleValue;
            doubleValue = allxCoordinates.Min();
            Geometry.Round(ref doubleValue);
            detectorFace.OpticalProperties.Detector.ExtentsMinX = doubleValue;
            doubleValue = allyCoordinates.Max();
            Geometry.Round(ref doubleValue);
            detectorFace.OpticalProperties.Detector.ExtentsMaxY = doubleValue;
            doubleValue = allyCoordinates.Min();
            Geometry.Round(ref doubleValue);
            detectorFace.OpticalProperties.Detector.ExtentsMinY = doubleValue;

            // Corners e1 (min, min), e2 (max, min) and e3 (min, max) and the centre e4 are mapped
            // to model space and then by the occurrence transformation. RectangleVectorX and
            // RectangleVectorY are the unit directions from e1 to e2 and from e1 to e3.
            var e1 = InvApp.TransientGeometry.CreatePoint2d(detectorFace.OpticalProperties.Detector.ExtentsMinX, detectorFace.OpticalProperties.Detector.ExtentsMinY);
            var e2 = InvApp.TransientGeometry.CreatePoint2d(detectorFace.OpticalProperties.Detector.ExtentsMaxX, detectorFace.OpticalProperties.Detector.ExtentsMinY);
            var e3 = InvApp.TransientGeometry.CreatePoint2d(detectorFace.OpticalProperties.Detector.ExtentsMinX, detectorFace.OpticalProperties.Detector.ExtentsMaxY);
            var e4 = InvApp.TransientGeometry.CreatePoint2d((detectorFace.OpticalProperties.Detector.ExtentsMinX + detectorFace.OpticalProperties.Detector.ExtentsMaxX) / 2,
                                                            (detectorFace.OpticalProperties.Detector.ExtentsMinY + detectorFace.OpticalProperties.Detector.ExtentsMaxY) / 2);

            double[] sked1 = new double[3];
            double[] sked2 = new double[3];
            double[] sked3 = new double[3];
            double[] center = new double[3];

            Inventor.Point pDetectorSketch = DetectorSketch.SketchToModelSpace(e1);
            pDetectorSketch.TransformBy(occ.Transformation);
            pDetectorSketch.GetPointData(ref sked1);
            Geometry.Round(ref sked1);

            Inventor.Point pDetectorSketch2 = DetectorSketch.SketchToModelSpace(e2);
            pDetectorSketch2.TransformBy(occ.Transformation);
            pDetectorSketch2.GetPointData(ref sked2);
            Geometry.Round(ref sked2);

            Inventor.Point pDetectorSketch3 = DetectorSketch.SketchToModelSpace(e3);
            pDetectorSketch3.TransformBy(occ.Transformation);
            pDetectorSketch3.GetPointData(ref sked3);
            Geometry.Round(ref sked3);

            Inventor.Point pDetectorSketch4 = DetectorSketch.SketchToModelSpace(e4);
            pDetectorSketch4.TransformBy(occ.Transformation);
            pDetectorSketch4.GetPointData(ref center);
            Geometry.Round(ref center);
            detectorFace.OpticalProperties.Detector.CenterPoint = center;
            detectorFace.OpticalProperties.Detector.RectangleVectorX = FX64_Math.SetVectorLength(FX64_Math.VectorTo(sked1, sked2), 1);
            detectorFace.OpticalProperties.Detector.RectangleVectorY = FX64_Math.SetVectorLength(FX64_Math.VectorTo(sked1, sked3), 1);

            // A fixed detector size comes from the simulation settings. Otherwise the pixel count
            // is the length divided by DetectorResolution times 10; for example, length 2 and
            // resolution 0.01 give 2000.
            if (FX64_Utility.LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
            {
                detectorFace.OpticalProperties.Detector.Height = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorHeight;
                detectorFace.OpticalProperties.Detector.Width = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorWidth;
            }
            else
            {
                detectorFace.OpticalProperties.Detector.Height = Convert.ToInt32(xLength / FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorResolution * 10);
                detectorFace.OpticalProperties.Detector.Width = Convert.ToInt32(yLength / FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorResolution * 10);
            }

            return detectorFace;
        }

        /// <summary>
        /// Fills the extents, centre and rectangle vectors of an existing detector from the
        /// sketch's first sketch image, with the same corner mapping as CreateDetectorFace. Pixel
        /// sizes are left as they are.
        /// </summary>
        internal static void GetDetectorExtents(PlanarSketch inventorDetectorSketch, ComponentOccurrence occ, ref OpticalProperties detectorProperties)
        {
            var allxCoordinates = inventorDetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.X, sl.EndSketchPoint.Geometry.X });
            var allyCoordinates = inventorDetectorSketch.SketchImages[1].BoundaryGeometry.OfType<SketchLine>().SelectMany(sl => new double[] { sl.StartSketchPoint.Geometry.Y, sl.EndSketchPoint.Geometry.Y });

            double doubleValue = allxCoordinates.Max();
            Geometry.Round(ref doubleValue);
            detectorProperties.Detector.ExtentsMaxX = doubleValue;
            doubleValue = allxCoordinates.Min();
            Geometry.Round(ref doubleValue);
            detectorProperties.Detector.ExtentsMinX = doubleValue;
            doubleValue = allyCoordinates.Max();
            Geometry.Round(ref doubleValue);
            detectorProperties.Detector.ExtentsMaxY = doubleValue;
            doubleValue = allyCoordinates.Min();
            Geometry.Round(ref doubleValue);
            detectorProperties.Detector.ExtentsMinY = doubleValue;

            var e1 = InvApp.TransientGeometry.CreatePoint2d(detectorProperties.Detector.ExtentsMinX, detectorProperties.Detector.ExtentsMinY);
            var e2 = InvApp.TransientGeometry.CreatePoint2d(detectorProperties.Detector.ExtentsMaxX, detectorProperties.Detector.ExtentsMinY);
            var e3 = InvApp.TransientGeometry.CreatePoint2d(detectorProperties.Detector.ExtentsMinX, detectorProperties.Detector.ExtentsMaxY);
            var e4 = InvApp.TransientGeometry.CreatePoint2d((detectorProperties.Detector.ExtentsMinX + detectorProperties.Detector.ExtentsMaxX) / 2,
                                                            (detectorProperties.Detector.ExtentsMinY + detectorProperties.Detector.ExtentsMaxY) / 2);

            double[] sked1 = new double[3];
            double[] sked2 = new double[3];
            double[] sked3 = new double[3];
            double[] center = new double[3];

            Inventor.Point pDetectorSketch = inventorDetectorSketch.SketchToModelSpace(e1);
            pDetectorSketch.TransformBy(occ.Transformation);
            pDetectorSketch.GetPointData(ref sked1);
            Geometry.Round(ref sked1);

            Inventor.Point pDetectorSketch2 = inventorDetectorSketch.SketchToModelSpace(e2);
            pDetectorSketch2.TransformBy(occ.Transformation);
            pDetectorSketch2.GetPointData(ref sked2);
            Geometry.Round(ref sked2);

            Inventor.Point pDetectorSketch3 = inventorDetectorSketch.SketchToModelSpace(e3);
            pDetectorSketch3.TransformBy(occ.Transformation);
            pDetectorSketch3.GetPointData(ref sked3);
            Geometry.Round(ref sked3);

            Inventor.Point pDetectorSketch4 = inventorDetectorSketch.SketchToModelSpace(e4);
            pDetectorSketch4.TransformBy(occ.Transformation);
            pDetectorSketch4.GetPointData(ref center);
            Geometry.Round(ref center);
            detectorProperties.Detector.CenterPoint = center;
            detectorProperties.Detector.RectangleVectorX = FX64_Math.SetVectorLength(FX64_Math.VectorTo(sked1, sked2), 1);
            detectorProperties.Detector.RectangleVectorY = FX64_Math.SetVectorLength(FX64_Math.VectorTo(sked1, sked3), 1);
        }

        /// <summary>
        /// creates a face from a FaceProxy
        /// used in CreateGeometricDefinitions to find each faceproxy of a part
        /// </summary>
        /// <param name="InventorFace">The faceproxy wich will be converted to our face format</param>
        /// <returns>a face syntax</returns>
        internal static GeometryDefinitions.Face CreateFace(FaceProxy InventorFace)
        {
            GeometryDefinitions.Face result = new GeometryDefinitions.Face();

            // Faces of a detector take the occurrence's ID, so all of them share one ID; any other
            // face gets its own.
            if (InventorFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && InventorFace.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightDetector_Name"])
                result.IdAttribute = CreateIdAttribute(InventorFace.ContainingOccurrence);
            else
                result.IdAttribute = CreateIdAttribute(InventorFace);

            // The occurrence is reached as the face's parent's parent.
            result.OpticalProperties = CreateOpticalProperties(InventorFace, InventorFace.Parent.Parent as ComponentOccurrence);
            // Reading MySettings refreshes mySettings, which the checks below then read directly.
            result.PropagationMechanism = MySettings.PropagationMechanism;


            // Only the listed surface types get a Geometry; a face of any other type keeps the
            // default.
            if (InventorFace.Geometry is Inventor.Plane)
            {
                GeometryDefinitions.Plane Plane = CreatePlane(InventorFace);
                result.Geometry = Plane;
            }
            else if (InventorFace.Geometry is Inventor.Cylinder)
            {
                GeometryDefinitions.Cylinder Cylinder = CreateCylinder(InventorFace);
                result.Geometry = Cylinder;
            }
            else if (InventorFace.Geometry is Inventor.EllipticalCylinder)
            {
                GeometryDefinitions.EllipticalCylinder EllipticalCylinder = CreateEllipticalCylinder(InventorFace);
                result.Geometry = EllipticalCylinder;
            }
            else if (InventorFace.Geometry is Inventor.Cone)
            {
                GeometryDefinitions.Cone Cone = CreateCone(InventorFace);
                result.Geometry = Cone;
            }
            else if (InventorFace.Geometry is Inventor.EllipticalCone)
            {
                GeometryDefinitions.EllipticalCone EllipticalCone = CreateEllipticalCone(InventorFace);
                result.Geometry = EllipticalCone;
            }
            else if (InventorFace.Geometry is Inventor.Torus)
            {
                GeometryDefinitions.Torus Torus = CreateTorus(InventorFace);
                result.Geometry = Torus;
            }
            else if (InventorFace.Geometry is Inventor.Sphere)
            {
                GeometryDefinitions.Sphere sphere = CreateSphere(InventorFace);
                result.Geometry = sphere;
            }
            else if (InventorFace.Geometry is Inventor.BSplineSurface)
            {
                GeometryDefinitions.BSplineFace BSplineFace = CreateBSplineFace(InventorFace);
                result.Geometry = BSplineFace;
            }

            // Facets are computed only when GPU rays are saved or triangle raytracing is on.
            // Strokes follow the same check after the boundaries are built.
            if (mySettings.BSaveGPURays || mySettings.BTriangleRaytracing)
            {
                GetFacets(InventorFace, result);
            }

            // For ellipse mirrors, elliptical arcs stay analytic and circular closed B-spline
            // edges are exported as circles.
            bool mirror = IsEllipseMirror(InventorFace);

            // Boundaries come from the native face's edges. Edges of unknown type are skipped, and
            // each other type is matched by its own check.
            foreach (Edge edge in InventorFace.NativeObject.Edges)
            {
                if (edge.GeometryType == CurveTypeEnum.kUnknownCurve) continue;
                if (edge.GeometryType == CurveTypeEnum.kLineCurve) result.Boundaries.Add(CreateLine(edge));
                if (edge.GeometryType == CurveTypeEnum.kLineSegmentCurve) result.Boundaries.Add(CreateLineSegment(edge));
                if (edge.GeometryType == CurveTypeEnum.kCircleCurve) result.Boundaries.Add(CreateCircle(edge));
                if (edge.GeometryType == CurveTypeEnum.kCircularArcCurve)
                {
                    // Special cases arising that need a different way to be converted into a form understandable by the raytrace.
                    // Usually it is converted into a bspline curve. Try first, if feasible use exported object,
                    // and if not, export circular arc.
                    var bSplineData = new GeometryDefinitions.BSplineCurve();
                    // Arcs are replaced by a quadratic B-spline from the NURBS alternate body when
                    // CreateBSplineFromArc accepts it, and are kept as circular arcs otherwise.
                    if (CreateBSplineFromArc(edge, out bSplineData))
                        result.Boundaries.Add(bSplineData);
                    else
                        result.Boundaries.Add(CreateCircularArc(edge));
                }
                if (edge.GeometryType == CurveTypeEnum.kEllipseFullCurve) result.Boundaries.Add(CreateEllipseFull(edge));
                if (edge.GeometryType == CurveTypeEnum.kEllipticalArcCurve)
                {
                    var bSplineData = new GeometryDefinitions.BSplineCurve();
                    // Mirror faces keep elliptical arcs as EllipticalArc boundaries.
                    if (!mirror && CreateBSplineFromArc(edge, out bSplineData))
                        result.Boundaries.Add(bSplineData);
                    else
                        result.Boundaries.Add(CreateEllipticalArc(edge));
                }
                // B-spline edges of order above 3 expand into several line segments through
                // CreateBSplineCurve(Edge).
                if (edge.GeometryType == CurveTypeEnum.kBSplineCurve)
                {
                    if (mirror && TryCircle(edge.Geometry as Inventor.BSplineCurve, out var circle))
                        result.Boundaries.Add(circle);
                    else
                        result.Boundaries.AddRange(CreateBSplineCurve(edge));
                }
                if (edge.GeometryType == CurveTypeEnum.kPolylineCurve) result.Boundaries.Add(CreatePolyline(edge));
            }

            if (mySettings.BSaveGPURays || mySettings.BTriangleRaytracing)
            {
                GetStrokes(InventorFace, result);
            }
            return result;
        }

        /// <summary>
        /// Returns the face's stable ID from the FX64_Export attribute set, creating the set and a
        /// new GUID string when they are missing. An ID stored with a non-string type is deleted
        /// and replaced, so later exports read the same string back.
        /// </summary>
        private static string CreateIdAttribute(FaceProxy InventorFace)
        {
            if (!InventorFace.AttributeSets.NameIsUsed["FX64_Export"])
                InventorFace.AttributeSets.Add("FX64_Export", false);

            if (InventorFace.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                if (InventorFace.AttributeSets["FX64_Export"]["FX64_FaceID"].ValueType != ValueTypeEnum.kStringType)
                {   // an id that is not a string is replaced by a new one
                    InventorFace.AttributeSets["FX64_Export"]["FX64_FaceID"].Delete();
                }
            }
            if (!InventorFace.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                {
                    InventorFace.AttributeSets["FX64_Export"].Add("FX64_FaceID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                }
            }

            return (string)InventorFace.AttributeSets["FX64_Export"]["FX64_FaceID"].Value;
        }
        /// <summary>
        /// Occurrence version with the same rules; point and sun light sources and detector faces
        /// use it.
        /// </summary>
        private static string CreateIdAttribute(Inventor.ComponentOccurrence occ)
        {
            if (!occ.AttributeSets.NameIsUsed["FX64_Export"])
                occ.AttributeSets.Add("FX64_Export", false);

            if (occ.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                if (occ.AttributeSets["FX64_Export"]["FX64_FaceID"].ValueType != ValueTypeEnum.kStringType)
                {   // an id that is not a string is replaced by a new one
                    occ.AttributeSets["FX64_Export"]["FX64_FaceID"].Delete();
                }
            }
            if (!occ.AttributeSets["FX64_Export"].NameIsUsed["FX64_FaceID"])
            {
                {
                    occ.AttributeSets["FX64_Export"].Add("FX64_FaceID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                }
            }

            return (string)occ.AttributeSets["FX64_Export"]["FX64_FaceID"].Value;
        }


        /// <summary>
        /// For planar sketches ( for example detector or x-z-y comment (see finishing flow)
        /// </summary>
        /// <param name="inputSketch">the sketch to export</param>
        /// <param name="occ"></param>
        /// <returns>An absolute definition of a planar sketch's geometry in global coords.</returns>
        internal static GeometryDefinitions.Plane CreatePlane(PlanarSketch inputSketch, ComponentOccurrence occ)
        {
            // Normal and RootPoint come from the sketch plane, while PointOnFace and
            // Normal_Absolute come from the occurrence's coordinate system (its origin and z
            // axis). Both normals are then passed to SetVectorLength with −1.
            GeometryDefinitions.Plane inputPlane = new GeometryDefinitions.Plane();
            double[] pointPlane = new double[0];
            double[] normalPlane = new double[0];

            if (inputSketch != null && inputSketch.PlanarEntityGeometry != null)
            {
                inputSketch.PlanarEntityGeometry.GetPlaneData(ref pointPlane, ref normalPlane);

                Geometry.Round(ref pointPlane);
                Geometry.Round(ref normalPlane);

                inputPlane.Normal = normalPlane;
                inputPlane.RootPoint = pointPlane;
            }


            // We might as well compute the plane's transform form the occs transformation. we need
            // as origin point and the normal.
            double[] point = new double[3];
            double[] normal = new double[3];
            // GetCoordinateSystem splits the occurrence transformation into origin and axes; only
            // the origin and the z axis are used.
            occ.Transformation.GetCoordinateSystem(out Inventor.Point tPoint, out Inventor.Vector xAxis, out Inventor.Vector yAxis, out Inventor.Vector zAxis);
            tPoint.GetPointData(ref point);
            zAxis.GetVectorData(ref normal);
            Geometry.Round(ref point);
            Geometry.Round(ref normal);

            inputPlane.PointOnFace = point;
            inputPlane.Normal_Absolute = normal;

            inputPlane.Normal = FX64_Math.SetVectorLength(normalPlane, -1);
            inputPlane.Normal_Absolute = FX64_Math.SetVectorLength(normal, -1);
            return inputPlane;
        }

        /// <summary>
        /// FaceProxy->geometri-switch; Creates a Plane from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the plane in its syntax</returns>
        internal static GeometryDefinitions.Plane CreatePlane(FaceProxy Face)
        {
            // RootPoint and Normal are taken from the native face, and PointOnFace and
            // Normal_Absolute from the proxy, so the first pair is in the part's own coordinates
            // and the second in the assembly's.
            GeometryDefinitions.Plane result = new GeometryDefinitions.Plane();
            double[] pointPlane = new double[0];
            double[] normalPlane = new double[0];


            Inventor.Plane Plane = (Face.NativeObject.Geometry as Inventor.Plane);

            if (Plane != null)
            {
                Plane.GetPlaneData(ref pointPlane, ref normalPlane);

                if (Face != null)
                {
                    double[] p = new double[3];
                    Face.NativeObject.PointOnFace.GetPointData(ref p);
                    // The face evaluator's normal at a point on the native face replaces the
                    // normal from GetPlaneData.
                    Face.NativeObject.Evaluator.GetNormalAtPoint(ref p, ref normalPlane);
                }

                Geometry.Round(ref pointPlane);
                Geometry.Round(ref normalPlane);

                result.Normal = normalPlane;
                result.RootPoint = pointPlane;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                // point is passed by ref to GetNormalAtPoint, so a copy keeps the original
                // coordinates for PointOnFace.
                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }

        /// <summary>
        /// FaceProxy->geometri-switch; Creates a Cylinder from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the cylinder in its syntax</returns>
        internal static GeometryDefinitions.Cylinder CreateCylinder(FaceProxy Face)
        {
            // Base point, axis and radius come from the native cylinder, and point and normal from
            // the proxy. A face whose native geometry is not a cylinder leaves those fields at
            // their defaults.
            Inventor.Cylinder Cylinder = (Face.NativeObject.Geometry as Inventor.Cylinder);
            GeometryDefinitions.Cylinder result = new GeometryDefinitions.Cylinder();

            double[] pointCylinder = new double[0];
            double[] axisCylinder = new double[0];
            double radius = 0;

            if (Cylinder != null)
            {
                Cylinder.GetCylinderData(ref pointCylinder, ref axisCylinder, out radius);

                Geometry.Round(ref pointCylinder);
                Geometry.Round(ref axisCylinder);
                Geometry.Round(ref radius);

                result.BasePoint = pointCylinder;
                result.AxisVector = axisCylinder;
                result.Radius = radius;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }

        /// <summary>
        /// FaceProxy->geometri-switch; Creates a EllipticalCylinder from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the elliptical cylinder in its syntax</returns>
        internal static GeometryDefinitions.EllipticalCylinder CreateEllipticalCylinder(FaceProxy Face)
        {
            // Same pattern for elliptical cylinders, adding the major axis and the minor-to-major
            // ratio.
            Inventor.EllipticalCylinder EllipticalCylinder = (Face.NativeObject.Geometry as Inventor.EllipticalCylinder);
            GeometryDefinitions.EllipticalCylinder result = new GeometryDefinitions.EllipticalCylinder();

            double[] pointCylinder = new double[0];
            double[] axisCylinder = new double[0];
            double[] majorAxis = new double[0];
            double minorMajorRatio = 0;

            if (EllipticalCylinder != null)
            {
                EllipticalCylinder.GetEllipticalCylinderData(ref pointCylinder, ref axisCylinder, ref majorAxis, out minorMajorRatio);

                Geometry.Round(ref pointCylinder);
                Geometry.Round(ref axisCylinder);
                Geometry.Round(ref majorAxis);
                Geometry.Round(ref minorMajorRatio);

                result.BasePoint = pointCylinder;
                result.AxisVector = axisCylinder;
                result.MajorAxis = majorAxis;
                result.MinorMajorRatio = minorMajorRatio;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }

        /// <summary>
        /// FaceProxy->geometri-switch; Creates a Cone from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the cone in its syntax</returns>
        internal static GeometryDefinitions.Cone CreateCone(FaceProxy Face)
        {
            // Same pattern for cones; isExpanding tells whether the radius grows along the axis.
            Inventor.Cone Cone = (Face.NativeObject.Geometry as Inventor.Cone);
            GeometryDefinitions.Cone result = new GeometryDefinitions.Cone();

            double[] pointCone = new double[0];
            double[] axisCone = new double[0];
            double radius = 0;
            double halfAngle = 0;
            bool isExpanding = true;

            if (Cone != null)
            {
                Cone.GetConeData(ref pointCone, ref axisCone, out radius, out halfAngle, out isExpanding);

                Geometry.Round(ref pointCone);
                Geometry.Round(ref radius);
                Geometry.Round(ref halfAngle);

                result.AxisVector = axisCone;
                result.BasePoint = pointCone;
                result.HalfAngle = halfAngle;
                result.IsExpanding = isExpanding;
                result.Radius = radius;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }

        /// <summary>
        /// FaceProxy->geometri-switch; Creates a EllipticalCone from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the elliptical cone in its syntax</returns>
        internal static GeometryDefinitions.EllipticalCone CreateEllipticalCone(FaceProxy Face)
        {
            // Same pattern for elliptical cones, with major axis, ratio, half angle and expansion
            // flag.
            Inventor.EllipticalCone EllipticalCone = (Face.NativeObject.Geometry as Inventor.EllipticalCone);
            GeometryDefinitions.EllipticalCone result = new GeometryDefinitions.EllipticalCone();

            double[] pointCone = new double[0];
            double[] axisCone = new double[0];
            double[] majorAxis = new double[0];
            double minorMajorRatio = 0;
            double halfAngle = 0;
            bool isExpanding = true;

            if (EllipticalCone != null)
            {
                EllipticalCone.GetEllipticalConeData(ref pointCone, ref axisCone, ref majorAxis, out minorMajorRatio, out halfAngle, out isExpanding);

                Geometry.Round(ref pointCone);
                Geometry.Round(ref axisCone);
                Geometry.Round(ref majorAxis);
                Geometry.Round(ref minorMajorRatio);
                Geometry.Round(ref halfAngle);

                result.AxisVector = axisCone;
                result.BasePoint = pointCone;
                result.HalfAngle = halfAngle;
                result.IsExpanding = isExpanding;
                result.MajorAxis = majorAxis;
                result.MinorMajorRatio = minorMajorRatio;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }
        /// <summary>
        /// FaceProxy->geometri-switch; Creates a Torus from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the torus in its syntax</returns>
        internal static GeometryDefinitions.Torus CreateTorus(FaceProxy Face)
        {
            // Same pattern for tori: centre, axis and both radii, each rounded.
            Inventor.Torus Torus = (Face.NativeObject.Geometry as Inventor.Torus);
            GeometryDefinitions.Torus result = new GeometryDefinitions.Torus();

            double[] centerTorus = new double[0];
            double[] axisTorus = new double[0];
            double majorRadius = 0;
            double minorRadius = 0;

            if (Torus != null)
            {
                Torus.GetTorusData(ref centerTorus, ref axisTorus, out majorRadius, out minorRadius);

                Geometry.Round(ref centerTorus);
                Geometry.Round(ref axisTorus);
                Geometry.Round(ref majorRadius);
                Geometry.Round(ref minorRadius);

                result.AxisVector = axisTorus;
                result.CenterPoint = centerTorus;
                result.MajorRadius = majorRadius;
                result.MinorRadius = minorRadius;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }

        /// <summary>
        /// FaceProxy->geometri-switch; Creates a Sphere from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the sphere in its syntax</returns>
        internal static GeometryDefinitions.Sphere CreateSphere(FaceProxy Face)
        {
            // Same pattern for spheres: centre and radius.
            Inventor.Sphere Sphere = (Face.NativeObject.Geometry as Inventor.Sphere);
            GeometryDefinitions.Sphere result = new GeometryDefinitions.Sphere();

            double[] pointSphere = new double[0];
            double radius = 0;

            if (Sphere != null)
            {
                Sphere.GetSphereData(ref pointSphere, out radius);

                Geometry.Round(ref pointSphere);
                Geometry.Round(ref radius);

                result.CenterPoint = pointSphere;
                result.Radius = radius;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }

        /// <summary>
        /// FaceProxy->geometri-switch; Creates a BSplineFace from the called Inventor-FaceProxy
        /// </summary>
        /// <param name="Face">the inventor face to evaluate</param>
        /// <returns>the bspline face in its syntax</returns>
        internal static GeometryDefinitions.BSplineFace CreateBSplineFace(FaceProxy Face)
        {
            // Poles, both knot vectors and weights are copied as flat arrays and rounded.
            Inventor.BSplineSurface BSplineFace = (Face.NativeObject.Geometry as Inventor.BSplineSurface);
            GeometryDefinitions.BSplineFace result = new GeometryDefinitions.BSplineFace();

            double[] poles = new double[0];
            double[] knotsU = new double[0];
            double[] knotsV = new double[0];
            double[] weights = new double[0];

            if (BSplineFace != null)
            {
                BSplineFace.GetBSplineData(ref poles, ref knotsU, ref knotsV, ref weights);

                Geometry.Round(ref poles);
                Geometry.Round(ref knotsU);
                Geometry.Round(ref knotsV);
                Geometry.Round(ref weights);

                result.KnotsU = knotsU;
                result.KnotsV = knotsV;
                result.Poles = poles;
                result.Weights = weights;
            }

            if (Face != null)
            {
                double[] point = new double[3];
                double[] normal = new double[3];
                Face.PointOnFace.GetPointData(ref point);

                double[] tmpPoint = (double[])point.Clone();

                Face.Evaluator.GetNormalAtPoint(ref point, ref normal);

                Geometry.Round(ref tmpPoint);
                Geometry.Round(ref normal);

                result.PointOnFace = tmpPoint;
                result.Normal_Absolute = normal;
            }

            return result;
        }

        /// <summary>
        /// EdgeProxy->geometry-switch; Creates a Line from the called Inventor-Edge
        /// </summary>
        /// <param name="Edge"></param>
        /// <returns>Line which represents the inventor edge</returns>
        internal static GeometryDefinitions.Line CreateLine(Edge Edge)
        {
            // Edge geometry that is not a line arrives as null and gives an empty Line.
            return CreateLine(Edge.Geometry as Inventor.Line);
        }

        /// <summary>
        /// Creates a Line from the given Inventor line
        /// </summary>
        /// <param name="inputLine"></param>
        /// <returns>Line which represents the inventor edge</returns>
        internal static GeometryDefinitions.Line CreateLine(Inventor.Line inputLine)
        {
            // A null input returns an empty Line, as the other curve creators below do.
            GeometryDefinitions.Line result = new GeometryDefinitions.Line();

            double[] pointLine = new double[0];
            double[] dirLine = new double[0];

            if (inputLine != null)
            {
                inputLine.GetLineData(ref pointLine, ref dirLine);

                Geometry.Round(ref pointLine);
                Geometry.Round(ref dirLine);

                result.RootPoint = pointLine;
                result.Direction = dirLine;
            }

            return result;
        }

        /// <summary>
        /// EdgeProxy->geometry-switch; Creates a Line from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="Edge">the inventor edge to evaluate</param>
        /// <returns>the line in its syntax</returns>
        internal static GeometryDefinitions.LineSegment CreateLineSegment(Edge Edge)
        {
            // Edge geometry that is not a line segment arrives as null and gives an empty segment.
            return CreateLineSegment(Edge.Geometry as Inventor.LineSegment);
        }

        /// <summary>
        /// EdgeProxy->geometry-switch; Creates a Line from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="inputLineSegment">the inventor edge to evaluate</param>
        /// <returns>the line in its syntax</returns>
        internal static GeometryDefinitions.LineSegment CreateLineSegment(Inventor.LineSegment inputLineSegment)
        {
            GeometryDefinitions.LineSegment result = new GeometryDefinitions.LineSegment();

            double[] startPointLineSegment = new double[0];
            double[] endPointLineSegment = new double[0];

            if (inputLineSegment != null)
            {
                inputLineSegment.GetLineSegmentData(ref startPointLineSegment, ref endPointLineSegment);

                Geometry.Round(ref startPointLineSegment);
                Geometry.Round(ref endPointLineSegment);

                result.StartPoint = startPointLineSegment;
                result.EndPoint = endPointLineSegment;
            }

            return result;
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a Circle from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="Edge">the inventor edge to evaluate</param>
        /// <returns>the circle in its syntax</returns>
        internal static GeometryDefinitions.Circle CreateCircle(Edge Edge)
        {
            // Edge geometry that is not a circle arrives as null and gives an empty Circle.
            return CreateCircle(Edge.Geometry as Inventor.Circle);
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a Circle from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="inputCircle">the inventor edge to evaluate</param>
        /// <returns>the circle in its syntax</returns>
        internal static GeometryDefinitions.Circle CreateCircle(Inventor.Circle inputCircle)
        {
            GeometryDefinitions.Circle result = new GeometryDefinitions.Circle();

            double[] centerCircle = new double[0];
            double[] axisCircle = new double[0];
            double radius = 0;

            if (inputCircle != null)
            {
                inputCircle.GetCircleData(ref centerCircle, ref axisCircle, out radius);

                Geometry.Round(ref centerCircle);
                Geometry.Round(ref axisCircle);
                Geometry.Round(ref radius);

                result.AxisVector = axisCircle;
                result.Center = centerCircle;
                result.Radius = radius;
            }

            return result;
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a CircularArc from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="Edge">the inventor edge to evaluate</param>
        /// <returns>the circular arc in its syntax</returns>
        internal static GeometryDefinitions.CircularArc CreateCircularArc(Edge Edge)
        {
            return CreateCircularArc(Edge.Geometry as Inventor.Arc3d);
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a CircularArc from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="inputArc">the inventor edge to evaluate</param>
        /// <returns>the circular arc in its syntax</returns>
        internal static GeometryDefinitions.CircularArc CreateCircularArc(Inventor.Arc3d inputArc)
        {
            // Besides the arc data, the start and end points are stored, each rounded.
            GeometryDefinitions.CircularArc result = new GeometryDefinitions.CircularArc();

            double[] centerArc = new double[0];
            double[] axisArc = new double[0];
            double[] refArc = new double[0];
            double radius = 0;
            double startAngle = 0;
            double sweepAngle = 0;
            double[] startPoint = new double[0];
            double[] endPoint = new double[0];

            if (inputArc != null)
            {
                inputArc.GetArcData(ref centerArc, ref axisArc, ref refArc, out radius, out startAngle, out sweepAngle);

                Geometry.Round(ref centerArc);
                Geometry.Round(ref axisArc);
                Geometry.Round(ref refArc);
                Geometry.Round(ref radius);
                Geometry.Round(ref startAngle);
                Geometry.Round(ref sweepAngle);

                inputArc.StartPoint.GetPointData(ref startPoint);
                Geometry.Round(ref startPoint);

                inputArc.EndPoint.GetPointData(ref endPoint);
                Geometry.Round(ref endPoint);

                result.AxisVector = axisArc;
                result.Center = centerArc;
                result.Radius = radius;
                result.RefVector = refArc;
                result.StartAngle = startAngle;
                result.SweepAngle = sweepAngle;

                result.StartPoint = startPoint;
                result.EndPoint = endPoint;
            }

            return result;
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a EllipseFull from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="Edge">the inventor edge to evaluate</param>
        /// <returns>the ellipse full in its syntax</returns>
        internal static GeometryDefinitions.EllipseFull CreateEllipseFull(Edge Edge)
        {
            return CreateEllipseFull(Edge.Geometry as Inventor.EllipseFull);
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a EllipseFull from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="inputEllipse">the inventor edge to evaluate</param>
        /// <returns>the ellipse full in its syntax</returns>
        internal static GeometryDefinitions.EllipseFull CreateEllipseFull(Inventor.EllipseFull inputEllipse)
        {
            // Centre, plane axis, major axis and minor-to-major ratio of a full ellipse, each
            // rounded.
            GeometryDefinitions.EllipseFull result = new GeometryDefinitions.EllipseFull();

            double[] centerEllipse = new double[0];
            double[] axisEllipse = new double[0];
            double[] majorEllipse = new double[0];
            double minorMajorEllipse = new double();

            if (inputEllipse != null)
            {
                inputEllipse.GetEllipseFullData(ref centerEllipse, ref axisEllipse, ref majorEllipse, out minorMajorEllipse);

                Geometry.Round(ref centerEllipse);
                Geometry.Round(ref axisEllipse);
                Geometry.Round(ref majorEllipse);
                Geometry.Round(ref minorMajorEllipse);

                result.Center = centerEllipse;
                result.AxisVector = axisEllipse;
                result.MajorAxis = majorEllipse;
                result.MinorMajorRatio = minorMajorEllipse;
            }

            return result;
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a EllipticalArc from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="Edge">the inventor edge to evaluate</param>
        /// <returns>the elliptical arc in its syntax</returns>
        internal static GeometryDefinitions.EllipticalArc CreateEllipticalArc(Edge Edge)
        {
            return CreateEllipticalArc(Edge.Geometry as Inventor.EllipticalArc);
        }

        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a EllipticalArc from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="inputEllipticalArc">the inventor edge to evaluate</param>
        /// <returns>the elliptical arc in its syntax</returns>
        internal static GeometryDefinitions.EllipticalArc CreateEllipticalArc(Inventor.EllipticalArc inputEllipticalArc)
        {
            // Centre, both axes and radii, the angles and the end points of an elliptical arc,
            // each rounded.
            GeometryDefinitions.EllipticalArc result = new GeometryDefinitions.EllipticalArc();


            double[] centerArc = new double[0];
            double[] majorArc = new double[0];
            double[] minorArc = new double[0];
            double majorRadius = 0;
            double minorRadius = 0;
            double startAngleArc = 0;
            double sweepAngleArc = 0;
            double[] startPoint = new double[0];
            double[] endPoint = new double[0];

            if (inputEllipticalArc != null)
            {
                inputEllipticalArc.GetEllipticalArcData(ref centerArc, ref majorArc, ref minorArc, out majorRadius, out minorRadius,
                                                                    out startAngleArc, out sweepAngleArc);

                Geometry.Round(ref centerArc);
                Geometry.Round(ref majorArc);
                Geometry.Round(ref minorArc);
                Geometry.Round(ref majorRadius);
                Geometry.Round(ref minorRadius);
                Geometry.Round(ref startAngleArc);
                Geometry.Round(ref sweepAngleArc);

                inputEllipticalArc.StartPoint.GetPointData(ref startPoint);
                Geometry.Round(ref startPoint);

                inputEllipticalArc.EndPoint.GetPointData(ref endPoint);
                Geometry.Round(ref endPoint);

                result.Center = centerArc;
                result.MajorAxis = majorArc;
                result.MajorRadius = majorRadius;
                result.MinorAxis = minorArc;
                result.MinorRadius = minorRadius;
                result.StartAngle = startAngleArc;
                result.SweepAngle = sweepAngleArc;

                result.StartPoint = startPoint;
                result.EndPoint = endPoint;
            }

            return result;
        }

        /// <summary>
        /// Also more or less not using OCL solver; just resolves problem of non-working 3 NURBS Circlefit around CoC of torus-parts
        /// </summary>
        /// <param name="edge">Inventor edge of interest</param>
        /// <param name="bResult">returns NURBS-approximation (best as 2nd order) of non-BSpline-arcs </param>
        /// <returns></returns>
        internal static bool CreateBSplineFromArc(Edge edge, out GeometryDefinitions.BSplineCurve bResult)
        {
            // Takes the native face with the fewest edges among those sharing this edge, its edge
            // list, and the index of the edge in that list.
            oParentFace = (from Inventor.Face face in edge.Faces orderby face.Edges.Count select face).First();

            // necessary, cannot be taken from function-parameter, cause it uses iterator-object that is already defined by some usings
            oParentFaceEdges = (from Inventor.Edge parentedge in oParentFace.Edges select parentedge).ToList();

            int indexOfEdge = oParentFaceEdges.IndexOf(edge);

            // The face's NURBS alternate body. The edge at the same index is taken as the arc's
            // NURBS form, which relies on both lists keeping the same order.
            oAltBody = (SurfaceBody)oParentFace.AlternateBody[SurfaceGeometryFormEnum.SurfaceGeometryForm_NURBS];
            // oParentFaceEdges now holds the alternate body's edges.
            oParentFaceEdges = (from Inventor.Edge altBodyEdge in oAltBody.Edges select altBodyEdge).ToList();

            // An alternate body without edges gives no conversion.
            if (oAltBody.Edges.Count == 0)
            {
                bResult = null;
                return false;
            }

            oAltEdge = oParentFaceEdges[indexOfEdge];

            if (oAltEdge.Geometry is Inventor.BSplineCurve) // => use knot value
            {
                // If the node contains only one pole, the number of poles N should also be even 
                // and the order of this range equal to 3. 

                bResult = CreateBSplineCurve(oAltEdge).First() as GeometryDefinitions.BSplineCurve;

                if (bResult != null)
                {
                    // Accepted only for order 3 with an odd number of pole coordinates. Since each
                    // pole has three, that means an odd pole count; for example, 5 poles give 15
                    // values.
                    if (bResult.Order == 3 && bResult.Poles.Length % 2 == 1) // odd points list
                        return true;
                } // => bspline may have many poles (n-points used)
            }
            bResult = null;
            return false;
        }

        internal static List<GeometryDefinitions.CurveGeometry> CreateBSplineCurve(Edge Edge)
        {
            // Returns the curve itself when its order is 3 or less, or a chain of line segments
            // stroked with LineSegmentTolerance when it is higher; an order-4 cubic, for instance,
            // becomes segments.
            GeometryDefinitions.BSplineCurve result = CreateBSplineCurve(Edge.Geometry as Inventor.BSplineCurve);
            if (result.Order > 3)
            {
                Polyline3d polyline = InvApp.TransientGeometry.CreatePolyline3dFromCurve(Edge.Geometry, FX64_Utility.LambdaSpectApplication.GeneralSettings.LineSegmentTolerance);
                GeometryDefinitions.LineSegment edge = null;
                double[] points = new double[0];
                polyline.GetPoints(out points);
                var output = new List<GeometryDefinitions.CurveGeometry>();

                // Consecutive stroke points form the segments, so n points give n−1 segments.
                for (int i = 1; i < polyline.PointCount; i++)
                {
                    edge = new GeometryDefinitions.LineSegment();
                    edge.StartPoint = new double[] { points[(i - 1) * 3], points[(i - 1) * 3 + 1], points[(i - 1) * 3 + 2] };
                    edge.EndPoint = new double[] { points[i * 3], points[i * 3 + 1], points[i * 3 + 2] };
                    output.Add(edge);
                }
                return output;
            }
            return new List<GeometryDefinitions.CurveGeometry>() { result };
        }

        private static bool IsClosedCurve(Inventor.BSplineCurve curve)
        {
            double[] poles = new double[0];
            double[] knots = new double[0];
            double[] weights = new double[0];
            // Closed when the first and last poles lie closer than √TAU_EPS (1e-5), compared as a
            // squared distance.
            curve.GetBSplineData(ref poles, ref knots, ref weights);

            int lastPole = poles.Length - 3;
            // Fewer than two poles count as open.
            if (lastPole < 3)
                return false;

            double dx = poles[lastPole] - poles[0];
            double dy = poles[lastPole + 1] - poles[1];
            double dz = poles[lastPole + 2] - poles[2];
            return dx * dx + dy * dy + dz * dz < TAU_EPS;
        }

        /// <summary>
        /// Geometri-switch for inventor-PlaneProxy; Creates a BSplineCurve from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="inputBSplineCurve">the inventor edge to evaluate</param>
        /// <returns>the bspline curve in its syntax</returns>
        internal static GeometryDefinitions.BSplineCurve CreateBSplineCurve(Inventor.BSplineCurve inputBSplineCurve)
        {
            // Copies the poles, knots and weights (rounded) and the order, counts and flags from
            // GetBSplineInfo. A null input returns the default object.
            GeometryDefinitions.BSplineCurve result = new GeometryDefinitions.BSplineCurve();

            double[] poles = new double[0];
            double[] knots = new double[0];
            double[] weights = new double[0];

            int order = -1;
            int numPoles = -1;
            int numKnots = -1;
            bool isRational = false;
            bool isPeriodic = false;
            bool isClosed = false;
            bool isPlanar = false;

            double[] planeVector = new double[0];

            if (inputBSplineCurve != null)
            {
                inputBSplineCurve.GetBSplineData(ref poles, ref knots, ref weights);

                Geometry.Round(ref poles);
                Geometry.Round(ref knots);
                Geometry.Round(ref weights);

                result.Knots = knots;
                result.Poles = poles;
                result.Weights = weights;

                inputBSplineCurve.GetBSplineInfo(out order, out numPoles, out numKnots, out isRational, out isPeriodic, out isClosed, out isPlanar, ref planeVector);

                result.Order = order;
                result.NumPoles = numPoles;
                result.NumKnots = numKnots;
                result.IsRational = isRational;
                result.IsPeriodic = isPeriodic;
                result.IsClosed = isClosed;
                result.IsPlanar = isPlanar;
                result.PlaneVector = planeVector;

            }

            return result;
        }
        /// <summary>
        /// EdgeProxy->geometri-switch; Creates a Polyline from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="Edge">the inventor edge to evaluate</param>
        /// <returns>the polyline in its syntax</returns>
        internal static GeometryDefinitions.Polyline CreatePolyline(Edge Edge)
        {
            // Edge geometry that is not a polyline arrives as null and gives an empty Polyline.
            return CreatePolyline(Edge.Geometry as Inventor.Polyline3d);
        }

        /// <summary>
        /// Geometri-switch; Creates a Polyline from the called Inventor-EdgeProxy
        /// </summary>
        /// <param name="inputPolyline">the inventor edge to evaluate</param>
        /// <returns>the polyline in its syntax</returns>
        internal static GeometryDefinitions.Polyline CreatePolyline(Inventor.Polyline3d inputPolyline)
        {
            GeometryDefinitions.Polyline result = new GeometryDefinitions.Polyline();

            double[] points = new double[0];

            if (inputPolyline != null)
            {
                // Points are a flat array of x, y, z triples, rounded.
                inputPolyline.GetPoints(out points);

                Geometry.Round(ref points);

                result.Points = points;
            }

            return result;
        }
        #endregion Geometry Definition creator

        #region Optical Properties
        internal static OpticalProperties CreateOpticalProperties(FaceProxy InventorFace, ComponentOccurrence containingOccurrence)
        {
            // Collects a face's optical properties from the face's and its occurrence's
            // FX64_Optic_Attributes: light source, material, coating, polarization, scattering and
            // detector.
            AttributeSet faceAttributes = InventorFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                          InventorFace.AttributeSets["FX64_Optic_Attributes"] : null;

            AttributeSet occAttributes = containingOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ?
                                          containingOccurrence.AttributeSets["FX64_Optic_Attributes"] : null;

            OpticalProperties result = new OpticalProperties();
            result.LightSource = null;

            // A light source needs both attribute sets, a face tagged as image or light face, a
            // FX64_LightSource_Checked flag that is missing or true, and an occurrence that is not
            // switched off. A face tagged both ways ends with the custom light source, since it is
            // assigned second.
            if (faceAttributes != null && occAttributes != null && faceAttributes.NameIsUsed["FX64_LightSource_ImageFace"])
            {
                if (!faceAttributes.NameIsUsed["FX64_LightSource_Checked"] ||
                    Convert.ToBoolean(faceAttributes["FX64_LightSource_Checked"].Value))
                {
                    if (!FX64_SimulationSources.IsSwitchedOff(containingOccurrence))
                        result.LightSource = CreateImageLightsource(containingOccurrence, InventorFace);
                }
            }

            if (faceAttributes != null && occAttributes != null && faceAttributes.NameIsUsed["FX64_LightSource_LightFace"])
            {
                if (!faceAttributes.NameIsUsed["FX64_LightSource_Checked"] ||
                    Convert.ToBoolean(faceAttributes["FX64_LightSource_Checked"].Value))
                {
                    if (!FX64_SimulationSources.IsSwitchedOff(containingOccurrence))
                        result.LightSource = CreateCustomLightsource(containingOccurrence, InventorFace);
                }
            }

            // Material rule: the name is not "-" or empty and is in the table by exact or trimmed
            // name. "Air" is given MaterialID −1; any other name takes its trimmed-name index in
            // AllUsedMaterials.
            if (occAttributes != null && occAttributes.NameIsUsed["FX64_Material"] &&
                                occAttributes["FX64_Material"].Value.ToString() != "-" &&
                                occAttributes["FX64_Material"].Value.ToString() != "" &&
                                (tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName == occAttributes["FX64_Material"].Value.ToString()) || tempAsm.AllUsedMaterials.Any(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim())))
            {
                if (occAttributes["FX64_Material"].Value.ToString().Trim() == "Air")
                    result.MaterialID = -1;
                else
                    result.MaterialID = tempAsm.AllUsedMaterials.IndexOf(tempAsm.AllUsedMaterials.First(mat => mat.MaterialName.Trim() == occAttributes["FX64_Material"].Value.ToString().Trim()));
            }


            // A face coating always takes the current PropagationMechanism setting. Without one,
            // MaterialID −1 (set for Air above) gives a fully absorbing plain coating.
            if (faceAttributes is object && faceAttributes.NameIsUsed["Coating"])
            {
                result.Coating = CreateCoating(faceAttributes);
                result.Coating.PropagationMechanism = MySettings.PropagationMechanism;
            }
            else if (result.MaterialID == -1)
                result.Coating = CreateAbsorbCoating(); // Exception for "Air" material ID

            // Polarizer data on the face becomes an element whose Kind is the type's position in
            // FX64_Polarization.Elements (−1 if absent). Its retardance is converted from degrees,
            // so 90 gives π/2.
            FX64_Polarization.Element polarization = FX64_Polarization.ReadElement(faceAttributes);

            if (polarization != null)
            {
                result.Polarization = new GeometryDefinitions.PolarizationElement
                {
                    Kind = Array.IndexOf<string>(FX64_Polarization.Elements, polarization.Type),
                    Axis = FX64_Polarization.Axis(containingOccurrence, polarization.Angle), // normalized 2d vector in xy-plane
                    Retardance = polarization.Retardance * Math.PI / 180 // radians
                };
            }

            // Scattering is set only when the face has a weight; otherwise the OpticalProperties
            // default stays.
            if (faceAttributes is object && faceAttributes.NameIsUsed["ScatteringWeight"])
            {// convert value of the face's material back from text into an actual value
                double scattering = Convert.ToDouble(faceAttributes["ScatteringWeight"].Value);
                result.Scattering = scattering;
            }

            // Detector faces get a pixel size from the face's parameter range, divided by
            // InventorScaling.
            if (faceAttributes is object && faceAttributes.NameIsUsed["FX64_LightDetector_Name"])
            {
                result.Detector = new GeometryDefinitions.Detector();

                double distY = 0;
                double distX = 0;

                distY = InventorFace.Evaluator.ParamRangeRect.MaxPoint.Y - InventorFace.Evaluator.ParamRangeRect.MinPoint.Y;
                // Convert height data from Inventor-ports format into standard format for import in LS.
                distY /= FX64_Utility.InventorScaling;

                distX = InventorFace.Evaluator.ParamRangeRect.MaxPoint.X - InventorFace.Evaluator.ParamRangeRect.MinPoint.X;
                // Convert width data from Inventor-ports format into standard format for import in LS.
                distX /= FX64_Utility.InventorScaling;

                // Fixed size: a square face gets DetectorWidth on both sides; otherwise the longer
                // side gets DetectorWidth and the shorter side follows the aspect ratio,
                // truncated. Example: distX 20, distY 10 and width 1000 give Width 1000 and Height
                // 500.
                if (FX64_Utility.LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
                {
                    if (Math.Abs(distY - distX) < 1e-9) // fixed size, but a square detector
                    {
                        result.Detector.Width = result.Detector.Height = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorWidth;
                    }
                    else if (distX > distY) // fixed width, height by aspect ratio
                    {
                        result.Detector.Width = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorWidth;
                        result.Detector.Height = (int)(FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorWidth * distY / distX);
                    }
                    else // fixed height, width by aspect ratio
                    {
                        result.Detector.Height = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorWidth;
                        result.Detector.Width = (int)(FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorWidth * distX / distY);
                    }

                }
                else
                {
                    // Free size: pixels are the side length divided by DetectorResolution times
                    // 10. A side below 1 is set to 1, and when either side exceeds 4096 both are
                    // scaled so the larger becomes 4096, each case with a warning. The under-1
                    // check comes first. Example: 8192 by 2048 scales by 0.5 to 4096 by 1024.
                    double height = distY / FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorResolution * 10;
                    double width = distX / FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorResolution * 10;

                    if (height < 1 || width < 1)
                    {
                        result.Detector.Height = height < 1 ? 1 : Convert.ToInt32(height);
                        result.Detector.Width = width < 1 ? 1 : Convert.ToInt32(width);
                        System.Windows.Forms.MessageBox.Show(FX64_Utility.InvMainFrame, Lang.Tr("Selected Detector resolution is invalid within the context of this scene. The resulting image height/width would be less than 1 pixel. Detector height and/or width was set to 1 pixel instead!"), "FX64 LambdaSpect Scene Translation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    else if (height > 4096 || width > 4096)
                    {
                        double scalingFactor = height > width ? 4096 / height : 4096 / width;
                        result.Detector.Height = (int)(height * scalingFactor);
                        result.Detector.Width = (int)(width * scalingFactor);
                        System.Windows.Forms.MessageBox.Show(FX64_Utility.InvMainFrame, Lang.Tr("Selected Detector resolution is invalid within the context of this scene. The resulting image height/width would be more than 4096 pixels. Detector image size was scaled to 4096 pixels height and/or width instead!"), "FX64 LambdaSpect Scene Translation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    else
                    {
                        result.Detector.Height = Convert.ToInt32(height);
                        result.Detector.Width = Convert.ToInt32(width);
                    }
                }

                // Extents and frame come from the part's sketch named "Detector". The coating is
                // null when the face has none.
                GetDetectorExtents((containingOccurrence.Definition as PartComponentDefinition).Sketches["Detector"], containingOccurrence, ref result);

                result.Coating = CreateCoating(faceAttributes);
            }
            else
            { result.Detector = null; }

            return result;  // End of CreateOpticalProperties
        }
        #endregion Optical Properties    

        #region Extended Functions (Export additional properties not found by Laplace and GPU Raytracer directly)
        /// <summary>
        /// Builds the custom light source for one sun disk from the occurrence's light-source
        /// attributes. Power and, with several disks, the ray count are set afterwards by
        /// CreateSunLightSourceParts.
        /// </summary>
        internal static GeometryDefinitions.LightSourceCustom CreateCustomLightsourceFromSunLightsource(ComponentOccurrence occ)
        {
            // The spectrum is found by the occurrence's spectrum name; an unknown name falls back
            // to the "Proxy Spectrum" without dispersion, else to spectrum 0.
            GeometryDefinitions.LightSourceCustom result = new GeometryDefinitions.LightSourceCustom();

            /* SpectrumID */
            if (tempAsm.AllUsedSpectrums.Any(sp => sp.Name == occ.GetAttribute<string>("FX64_LightSource_SpectrumName", "")))
                result.SpectrumID = tempAsm.AllUsedSpectrums.IndexOf(tempAsm.AllUsedSpectrums.First(sp => sp.Name == occ.GetAttribute<string>("FX64_LightSource_SpectrumName", "")));
            else
                result.SpectrumID = Math.Max(0, tempAsm.AllUsedSpectrums.FindIndex(sp => sp.Name == "Proxy Spectrum"));

            // Point distribution setting: grid, random, or the default bounding-box type.
            switch (FX64_Utility.LambdaSpectApplication.GeneralSettings.Distribution)
            {
                case ralneDex.FX64_Beam.PointDistributionEnum.GridDistribution:
                    result.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PRectGrid;
                    break;
                case ralneDex.FX64_Beam.PointDistributionEnum.RandomDistribution:
                    result.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PRect;
                    break;
                default:
                    result.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PRectBB; //default; has no effect on the ray maps
                    break;
            }

            /* DistributionType */
            switch (occ.GetAttribute<string>("FX64_LightSource_DirType", "LAMBERTIAN"))
            {
                // DirType defaults to LAMBERTIAN. LASER_BEAM maps to Constant, and any other
                // string leaves the default distribution.
                case "ISOTROPIC":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Isotropic;
                    break;
                case "LAMBERTIAN":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Lambertian;
                    break;
                case "LASER_BEAM":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Constant;
                    break;
            }

            /* DeviationType */
            result.DeviationType = (GeometryDefinitions.LightSourceEnums.LightDeviationType)occ.GetAttribute<int>("FX64_LightSource_DeviationType", 0);

            /* DeviationX && DeviationY */
            result.CosThetaMaxX = 1;
            result.CosThetaMaxY = 1;
            // Deviation half-angles in degrees become cosines. 0° gives exactly 1, and 10° gives
            // 0.985.
            // A source given only its radial deviation (as inserted) has it in both directions.
            double radial = occ.GetAttribute<double>("FX64_LightSource_RadialDeviation", 0.0);
            result.CosThetaMaxX = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationX", radial) * Math.PI / 180);
            result.CosThetaMaxY = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationY", radial) * Math.PI / 180);

            // Zero deviation in both directions makes the source a point distribution, overriding
            // DirType.
            if (result.CosThetaMaxX == 1 && result.CosThetaMaxY == 1)
                result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Point;

            // Rays come from the RayCountGPU attribute, default 1,000,000, truncated to a whole
            // number.
            result.RaysCount = (long)occ.GetAttribute<double>("RayCountGPU", 1000000);

            return result;
        }
        internal static GeometryDefinitions.LightSourceCustom CreateCustomLightsource(ComponentOccurrence occ, FaceProxy InventorFace)
        {
            // Builds the light source of one light face. The occurrence's settings are shared by
            // all its light faces, and the power is divided among them.
            GeometryDefinitions.LightSourceCustom result = new GeometryDefinitions.LightSourceCustom();

            /* SpectrumID */
            if (tempAsm.AllUsedSpectrums.Any(sp => sp.Name == occ.GetAttribute<string>("FX64_LightSource_SpectrumName", "")))
                result.SpectrumID = tempAsm.AllUsedSpectrums.IndexOf(tempAsm.AllUsedSpectrums.First(sp => sp.Name == occ.GetAttribute<string>("FX64_LightSource_SpectrumName", "")));
            else
                result.SpectrumID = Math.Max(0, tempAsm.AllUsedSpectrums.FindIndex(sp => sp.Name == "Proxy Spectrum"));

            /* Power */
            int noOfLightFaces = 1;
            try
            {
                // Counts the checked light faces of the occurrence's first surface body. On any
                // error the count stays 1, so the whole intensity goes to this face.
                noOfLightFaces = occ.SurfaceBodies[1].Faces.OfType<Inventor.FaceProxy>().Where(fp => fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_LightFace"] && (!fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"] || Convert.ToBoolean(fp.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Checked"].Value))).Count();
            }
            catch (Exception ex) { ex.LogException(); noOfLightFaces = 1; }

            double power = occ.GetAttribute<double>("FX64_LightSource_Intensity", 100); // user input brightness
            // Example: intensity 100 over 4 light faces gives power 25 per face.
            result.Power = (power) / noOfLightFaces;

            double rayMultiplier = 1;

            try
            {
                rayMultiplier = FX64_Utility.LambdaSpectApplication.GeneralSettings.GpuRaysMultiplier;
            }
            catch (Exception ex) { ex.LogException(); rayMultiplier = 1; }
            // Total rays times the GPU multiplier, rounded by Convert.ToInt64; for example, 10000
            // rays and multiplier 2.5 give 25000.
            result.RaysCount = Convert.ToInt64((occ.GetAttribute<double>("FX64_LightSource_TotalRays", 1.0f)) * rayMultiplier);


            switch (FX64_Utility.LambdaSpectApplication.GeneralSettings.Distribution)
            {
                case ralneDex.FX64_Beam.PointDistributionEnum.GridDistribution:
                    result.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PRectGrid;
                    break;
                case ralneDex.FX64_Beam.PointDistributionEnum.RandomDistribution:
                    result.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PRect;
                    break;
                default:
                    result.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PRectBB; //default; has no effect on the ray maps
                    break;
            }

            /* DistributionType */
            switch (occ.GetAttribute<string>("FX64_LightSource_DirType", "LAMBERTIAN"))
            {
                case "ISOTROPIC":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Isotropic;
                    break;
                case "LAMBERTIAN":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Lambertian;
                    break;
                case "LASER_BEAM":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Constant;
                    break;
            }

            /* DeviationType */
            result.DeviationType = (GeometryDefinitions.LightSourceEnums.LightDeviationType)occ.GetAttribute<int>("FX64_LightSource_DeviationType", 0);

            /* DeviationX && DeviationY */
            result.CosThetaMaxX = 1;
            result.CosThetaMaxY = 1;
            // A source given only its radial deviation (as inserted) has it in both directions.
            double radial = occ.GetAttribute<double>("FX64_LightSource_RadialDeviation", 0.0);
            result.CosThetaMaxX = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationX", radial) * Math.PI / 180);
            result.CosThetaMaxY = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_SquareDeviationY", radial) * Math.PI / 180);

            // Zero deviation in both directions makes the source a point distribution; a laser
            // read below overrides it.
            if (result.CosThetaMaxX == 1 && result.CosThetaMaxY == 1)
                result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Point;

            // Laser beam
            if (FX64_LaserBeam.TryRead(occ, out var laserBeam))
            {
                // A laser beam overrides the distribution and position types, and its diameters
                // are divided by 10 on export.
                result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Laser;
                result.PositionType = GeometryDefinitions.LightSourceEnums.LightPositionType.PRect;
                result.BeamDiameterX = laserBeam.DiameterX / 10;
                result.BeamDiameterY = laserBeam.DiameterY / 10;
                result.BeamHalfAngleX = laserBeam.HalfAngleX;
                result.BeamHalfAngleY = laserBeam.HalfAngleY;
                result.BeamAxisX = laserBeam.AxisX;
            }

            // Polarization
            FX64_Polarization.Source polarization = FX64_Polarization.ReadSource(occ);
            // Only a polarization type found after position 0 of SourceTypes is exported, stored
            // as position − 1. Position 0 and unknown types (−1) leave the polarization fields
            // unset.
            int kind = Array.IndexOf(FX64_Polarization.SourceTypes, polarization.Type);
            if (kind > 0)
            {
                result.PolarizationType = kind - 1;
                result.PolarizationAxis = FX64_Polarization.Axis(occ, polarization.Angle); // normalized 2d vector in xy-plane
                result.PolarizationDegree = polarization.Degree; // intensity of polarized light; '100 - IntensityOfUnpolarizedLight'
            }

            return result;
        }

        /// <summary>
        /// Determines the ordinary light source properties from an image light source and face.
        /// </summary>
        /// <param name="occ"></param>
        /// <param name="InventorFace"></param>
        /// <returns></returns>
        internal static GeometryDefinitions.LightSourceImage CreateImageLightsource(ComponentOccurrence occ, FaceProxy InventorFace)
        {
            // Image sources use the "Image Spectrum" added by ExportAssembly, or spectrum 0 if it
            // is missing.
            GeometryDefinitions.LightSourceImage result = new GeometryDefinitions.LightSourceImage();

            /* SpectrumID */
            result.SpectrumID = 0;

            if (tempAsm.AllUsedSpectrums.Any(sp => sp.Name == "Image Spectrum"))
                result.SpectrumID = tempAsm.AllUsedSpectrums.IndexOf(tempAsm.AllUsedSpectrums.First(sp => sp.Name == "Image Spectrum"));

            /* Power */
            double power = occ.GetAttribute<double>("FX64_LightSource_Intensity", 100); // user input brightness
            // Unlike custom sources, the power is not divided among faces.
            result.Power = power;

            /* DistributionType */
            switch (occ.GetAttribute<string>("FX64_LightSource_DirType", "LAMBERTIAN"))
            {
                case "ISOTROPIC":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Isotropic;
                    break;
                case "LAMBERTIAN":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Lambertian;
                    break;
                case "LASER_BEAM":
                    result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Constant;
                    break;
            }

            // The multiplier attribute is stored as a double and rounded to an int.
            result.RayMultiplier = Convert.ToInt32(occ.GetAttribute<double>("FX64_LightSource_RayMultiplier", 1));

            /* DeviationX && DeviationY */
            result.CosThetaMaxX = 1;
            result.CosThetaMaxY = 1;
            // Deviation here is read from FX64_LightSource_DeviationX and
            // FX64_LightSource_DeviationY in degrees, without the radial fallback the custom
            // sources use.
            result.CosThetaMaxX = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_DeviationX", 0.0) * Math.PI / 180);
            result.CosThetaMaxY = Math.Cos(occ.GetAttribute<double>("FX64_LightSource_DeviationY", 0.0) * Math.PI / 180);

            if (result.CosThetaMaxX == 1 && result.CosThetaMaxY == 1)
                result.DistributionType = GeometryDefinitions.LightSourceEnums.LightDistributionType.Point;

            // The image is the file referenced by the first sketch image of the part's
            // "ImageLightsource" sketch.
            string filepath = (occ.Definition as PartComponentDefinition).Sketches["ImageLightsource"].SketchImages[1].ReferencedFileDescriptor.FileDescriptor.FullFileName;
            result.Image = filepath;
            Size pixelSize;
            // The file is opened only to read its pixel size; the using block releases it again.
            using (var image = System.Drawing.Image.FromFile(filepath))
                pixelSize = image.Size;
            // Ten rays per pixel times the multiplier: a 640×480 image with multiplier 2 gives
            // 6,144,000.
            result.RayCount = pixelSize.Width * pixelSize.Height * 10 * result.RayMultiplier;

            return result;
        }

        #region Utilities: Evaluatino of face coatings (return whether transmission or reflection)
        /// <summary>
        /// convert value of the face's coating back from text into an actual value
        /// </summary>
        /// <param name="sourceData"></param>
        /// <returns></returns>
        internal static Coating CreateCoating(AttributeSet sourceData)
        {
            // No attribute set or no Coating attribute means no coating (null).
            if ((sourceData == null) || (!sourceData.NameIsUsed["Coating"]))
                return null;

            return CoatingFromText(sourceData["Coating"].Value.ToString());
        }

        internal static Coating CoatingFromText(string value)
        {
            // Three forms are recognized: a catalogue coating found by InternalName with data, a
            // text that splits into nine tokens, and anything else, which absorbs.
            Coating result = new Coating();

            try
            {
                // The propagation mechanism is set before parsing, so every returned coating
                // carries one.
                result.PropagationMechanism = MySettings.PropagationMechanism;

                OpticData.FX64_Coating coating = FX64_Utility.Coatings?.FirstOrDefault(coating => coating.InternalName == value);
                string[] arrCoating = value.Split(new string[] { ":", " " }, StringSplitOptions.None); // old type coatings '0.25:quarterwave broadband:0.973:0:0.027'

                if (coating != null && coating.CoatingData.Count > 0) // List<OpticData.FX64_CoatingItem> CoatingData
                {
                    // Catalogue entries are sorted by wavelength so the wavelength, reflection and
                    // transmission arrays stay aligned.
                    var coatingData = coating.CoatingData.OrderBy(item => item.Wavelength).ToList();

                    result.Type = Coating.CoatingTypeEnum.Layered;
                    result.Name = coating.CoatingName;
                    result.Wavelengths = coatingData.Select(item => item.Wavelength).ToArray();
                    result.SpectralReflection = coatingData.Select(item => item.Reflection).ToArray();
                    result.SpectralTransmission = coatingData.Select(item => item.Transmission).ToArray();
                }
                else if (arrCoating.Length == 9)
                {
                    // In the nine-token form, token 2 is R and token 5 is T (zero-based), parsed
                    // with the current culture.
                    result.R = Convert.ToDouble(arrCoating[2]);
                    result.T = Convert.ToDouble(arrCoating[5]);
                }
                else
                {
                    // A name that the raytracers do not recognize (or an obsolete catalogue coating): treat as a fully absorbing coating.
                    result.R = result.T = 0;
                    // "-" and the empty string mean no coating and are not logged.
                    if (value != "-" && value != "")
                        FX64_Utility.Log("GPU: coating '" + value + "' is neither in the catalogue nor a simple coating; the face absorbs everything.");
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                result.R = result.T = 0; // Fully absorbing/unrecognized coating: the GPU must not be left without a propagation mechanism.
            }

            return result;
        }

        private static Coating CreateAbsorbCoating()
        {
            // A plain coating that neither reflects nor transmits; faces with the Air material get
            // it.
            return new Coating { PropagationMechanism = Coating.PropagationMechanismEnum.Absorption, R = 0, T = 0, Type = Coating.CoatingTypeEnum.Plain };
        }
        #endregion Face utilities
        #endregion Extended Functions (Export additional properties not found by Laplace and GPU Raytracer directly)    

        #region nested Geometry-Methods
        /// <summary>
        /// extracts all Triangles and Normals
        /// </summary>
        /// <param name="Face"></param>
        /// <param name="result"></param>
        internal static void GetFacets(FaceProxy Face, GeometryDefinitions.IFacePolygons result, double tolerance = 0)
        {
            // Facets the face with the given tolerance, or with the DPolygonTolerance setting when
            // tolerance is 0 or less, and stores the triangles on result.
            existingTolerances = new double[0];
            vertexCoords = new double[0];
            normals = new double[0];
            vertexIndices = new int[0];
            Face.CalculateFacets(tolerance > 0 ? tolerance : FX64_Utility.LambdaSpectApplication.GeneralSettings.DPolygonTolerance, out vertexCount, out facetCount, out vertexCoords, out normals, out vertexIndices);
            result.PolygonCount = facetCount;
            result.VertexCoords = vertexCoords;
            result.VertexNormals = normals;
            // The indices are shifted down by one so they start at 0; triangle (1, 2, 3) becomes
            // (0, 1, 2).
            result.VertexIndices = vertexIndices.Select(index => index - 1).ToArray();
            existingTolerances = null;
        }

        // all Edge Strokes
        internal static void GetStrokes(FaceProxy InventorFace, GeometryDefinitions.IEdgeloopStrokes result)
        {
            // One flat array per edge loop, holding the stroked points of each known edge in loop
            // order as consecutive x, y, z triples.
            result.EdgeloopStrokes = new List<double[]>();

            foreach (Inventor.EdgeLoop edgeLoop in InventorFace.EdgeLoops)
            {
                List<double> strokes = new List<double>();

                foreach (Inventor.Edge edge in edgeLoop.Edges)
                {
                    if (edge.GeometryType != Inventor.CurveTypeEnum.kUnknownCurve)
                    {
                        // Strokes use the LineSegmentTolerance setting as chord tolerance.
                        Inventor.Polyline3d polyline = FX64_Utility.InvApp.TransientGeometry.CreatePolyline3dFromCurve(edge.Geometry, FX64_Utility.LambdaSpectApplication.GeneralSettings.LineSegmentTolerance);
                        double[] points = new double[polyline.PointCount];
                        polyline.GetPoints(out points);
                        strokes.AddRange(points);
                    }
                }

                // A loop whose edges are all of unknown type still adds an empty array.
                result.EdgeloopStrokes.Add(strokes.ToArray());
            }
        }
        #endregion Additional nested Geometry-Methods

        #region IES Light Sources => GPU Raytracer needs LaplaceIES Conversion => Laplace Raytracer supports IES Conversion "as is"
        /// <summary>
        /// Converting the Data format
        /// </summary>
        /// <param name="sourceData"></param>
        /// <returns></returns>
        internal static double[] FillLightsource(FX64_IES sourceData)
        {
            // Delegates the IES conversion to IesTable.Build.
            return IesTable.Build(sourceData);
        }

        /// <summary>
        /// Converts a Type B direction (Vb and H in degrees) to Type C angles. L is the direction's
        /// angle around the p axis, measured from +n toward −m, in [0°, 360°). Vc is its angle from
        /// the −p axis, in [0°, 180°]. Intermediate values live in the static fields m, n, p, Vb
        /// and H.
        /// </summary>
        internal static void ConvertCoordsTypeBtoTypeC(double argVb, double argH, out double Vc, out double L)
        {
            // [m; n; p] = [sin(H); cos(H)cos(Vb); cos(H)sin(Vb)]
            Vb = argVb * Math.PI / 180;                            // degrees to radians
            H = argH * Math.PI / 180;                              // degrees to radians (H = horizontal angle)
            m = Math.Sin(H);                                       // x input
            n = Math.Cos(H) * Math.Cos(Vb);                        // y input
            p = Math.Cos(H) * Math.Sin(Vb);
            m = Math.Round(m, 15); // avoid floating-point noise in the converted output
            n = Math.Round(n, 15); // Rounding: 15 decimal points are the common maximum for double, digits beyond are untrustable
            p = Math.Round(p, 15);

            // Each quadrant of (m, n) gets its own formula so L lands in [0, 2π); both zero, a
            // direction along p, gives 0.
            L = 0;                                                // translates standard IES file data format to LaplaceIES format
            if (m < 0 && n > 0)
            {
                L = Math.Atan2(-m, n);
            }
            else if (m > 0 && n > 0)
            {
                // Example: m 0.5 and n 0.5 give 2π − π/4, which is 315°.
                L = 2 * Math.PI - Math.Atan(m / n);
            }
            else if (m == 0 && n > 0)
            {
                L = 0;
            }
            else if (n < 0)
            {
                // For n < 0 the result covers (π/2, 3π/2); m 0 gives π.
                L = Math.PI - Math.Atan(m / n);
            }
            else if (m > 0 && n == 0)
            {
                L = 3 * Math.PI / 2;
            }
            else if (m == 0 && n == 0)
            {
                L = 0;
            }
            else if (m < 0 && n == 0)
            {
                L = Math.PI / 2;
            }

            // Vc is the angle from the −p axis: p < 0 gives angles below 90°, p 0 gives exactly
            // 90° and p > 0 gives angles above.
            Vc = 0;
            if (p < 0)
            {
                Vc = Math.Atan(-Math.Pow(m * m + n * n, 0.5) / p);
            }
            else if (p > 0)
            {
                Vc = Math.PI - Math.Atan((Math.Pow(m * m + n * n, 0.5)) / p);
            }
            else if (p == 0)
            {
                Vc = Math.PI / 2;
            }
            // Worked examples: Vb 0 and H 0 give m 0, n 1, p 0, so L 0° and Vc 90°. Vb 90 and H 0
            // give n rounded from about 6e-17 to 0 and p 1, so L 0° and Vc 180°. H 90 and Vb 0
            // give m 1 and n 0, so L 270° and Vc 90°.
            L = (L / Math.PI) * 180;                   // translate to degree
            Vc = (Vc / Math.PI) * 180;
        }
        #endregion IES Light Sources
    }
}
