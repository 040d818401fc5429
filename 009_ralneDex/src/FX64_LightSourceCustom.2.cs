using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using RayTracerOpenCL;

namespace ralneDex
{
    /// <summary>
    /// Stores a custom light source and its data
    /// </summary>
    public class FX64_LightSourceCustom : FX64_ILightSource
    {
        /// <summary>
        /// Scratch values of the spherical samplers; being static, they are shared by every
        /// instance and thread, and GetVectorIsotropic, GetVectorLambertian and
        /// GetVectorGaussian2DA overwrite them on each call, so results of concurrent calls can
        /// mix.
        /// </summary>
        private static double randomR;
        private static double randomPhi;
        private static double cth;
        private static double sth;
        private static double cph;
        private static double sph;

        /// <summary>
        /// Flat x, y, z triples of ray start points for the face GetRays is working on;
        /// adNormalVectors runs parallel to it, so entries i, i + 1 and i + 2 of both arrays
        /// describe one ray. The second array starts out as surface normals and is overwritten with
        /// final ray directions when a distribution resamples them. Both are replaced for each
        /// face, and after a coordinates-only call they hold the first face's data.
        /// </summary>
        internal double[] adVertexCoords = new double[0];
        internal double[] adNormalVectors = new double[0];

        private Inventor.ComponentOccurrence _lightSourceOccurrence = null;
        /// <summary>
        /// Cached GUID text; it changes only when the LightSourceGUID getter runs, while
        /// InitializeBeam and the fallback in InitializeFromOccurrence read this field directly and
        /// so use whatever the getter last stored.
        /// </summary>
        private string _lightSourceGUID = "";
        private FX64_Beam lightBeam = null;
        /// <summary>
        /// Intensity unit flag, restored from the "FX64_LightSource_Intensity_In_Watt" attribute
        /// and saved as its string form.
        /// </summary>
        private bool _bIntensityInWatt = true;
        private oclLightDistributionType dirType = oclLightDistributionType.LAMBERTIAN;

        /// <summary>
        /// Creates a default LightSource
        /// </summary>
        /// <param name="inventorOccurrence"></param>
        public FX64_LightSourceCustom(Inventor.ComponentOccurrence inventorOccurrence)
        {
            this.InitializeFromOccurrence(inventorOccurrence);
        }

        /// <summary>
        /// Writes the beam settings (spectrum name, intensity and its unit, direction, deviation
        /// type and angles, sun vector, debug ray type, distribution type) to attributes on the
        /// occurrence inside one transaction named "LS Save Attributes". Any exception during the
        /// writes aborts the transaction and is swallowed, so the caller gets no signal whether
        /// saving worked.
        /// </summary>
        public void SaveDataToOccurrence()
        {
            //Start a new transaction
            var transaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");
            // The transaction is started before the try, so an exception from StartTransaction
            // itself reaches the caller.
            try
            {
                //Save spectrum name
                LightSourceOccurrence.SetAttribute("FX64_LightSource_SpectrumName", LightBeam.InitialSpectrum.Name, Inventor.ValueTypeEnum.kStringType);

                //Save intensity
                LightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity", LightBeam.Intensity, Inventor.ValueTypeEnum.kDoubleType);
                // Stored as bool.ToString() text, "True" or "False", which bool.Parse in
                // InitializeFromOccurrence reads back without regard to case.
                LightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity_In_Watt", this.bIntensityInWatt.ToString(), Inventor.ValueTypeEnum.kStringType);

                //Save direction
                LightSourceOccurrence.SetAttribute("FX64_LightSource_RayDirection", LightBeam.RayDirection, Inventor.ValueTypeEnum.kStringType);

                //Save deviation
                LightSourceOccurrence.SetAttribute("FX64_LightSource_DeviationType", (int)LightBeam.DeviationType, Inventor.ValueTypeEnum.kIntegerType);
                // Stored as doubles; GetRays treats both angles as degrees and converts them with
                // / 180 * π.
                LightSourceOccurrence.SetAttribute("FX64_LightSource_SquareDeviationX", (double)LightBeam.DeviationAngleX, Inventor.ValueTypeEnum.kDoubleType);
                LightSourceOccurrence.SetAttribute("FX64_LightSource_SquareDeviationY", (double)LightBeam.DeviationAngleY, Inventor.ValueTypeEnum.kDoubleType);

                //Save Sun Vector
                LightSourceOccurrence.SetAttribute("FX64_LightSource_SunVector", StringFromDoubleArray(LightBeam.SunVector), Inventor.ValueTypeEnum.kStringType);

                //Save Debug Ray Type
                LightSourceOccurrence.SetAttribute("FX64_LightSource_DebugRaysType", (int)LightBeam.DebugRayType, Inventor.ValueTypeEnum.kIntegerType);

                //Save Distribution to Attribute
                LightSourceOccurrence.SetAttribute("FX64_LightSource_DirType", DirType.ToString(), Inventor.ValueTypeEnum.kStringType);

                //Commit the changes to the Transaction
                transaction.End();
            }
            catch
            {
                //Abort transaction
                transaction.Abort();
            }

        }

        /// <summary>
        /// Binds this light source to an occurrence and rebuilds its state from the attributes
        /// stored there: the light faces first, then the beam, then the distribution type and the
        /// intensity unit. It is the constructor's only work and can be called again to reload
        /// after the attributes changed.
        /// </summary>
        public void InitializeFromOccurrence(Inventor.ComponentOccurrence sourceOccurrence)
        {
            //Set the base element
            this.LightSourceOccurrence = sourceOccurrence;

            //Create a default beam
            this.LightFaces = FX64_LightSourceCustom.GetLightFaces(sourceOccurrence);

            // A beam read from the occurrence's attributes is preferred; if that constructor
            // throws, a beam on the first entry of FX64_Utility.Spectrums is built instead, and if
            // that throws as well only a log line is written and LightBeam keeps its previous
            // value, which is null on first construction.
            try
            {
                //Create Beam from Occurrence
                this.LightBeam = new FX64_Beam(sourceOccurrence);
            }
            catch
            {
                try
                {
                    // The fallback reads the cached _lightSourceGUID field, not the
                    // LightSourceGUID property, so no attribute lookup happens here.
                    this.LightBeam = new FX64_Beam(FX64_Utility.Spectrums[0], _lightSourceGUID);
                }
                catch
                {
                    FX64_Utility.Log("Exception in FX64_LightSourceCustom > InitializeFromOccurrence");
                }
            }

            //Get Directon
            string DirectonString = sourceOccurrence.GetAttribute("FX64_LightSource_DirType", "LAMBERTIAN");

            // Only the exact strings "ISOTROPIC" and "LASER_BEAM" select those types; a missing
            // attribute (read as "LAMBERTIAN") or any other text gives LAMBERTIAN.
            // SaveDataToOccurrence writes DirType.ToString(), the enum member name, so these three
            // types round-trip.
            switch (DirectonString)
            {
                case "ISOTROPIC":
                    this.DirType = oclLightDistributionType.ISOTROPIC;
                    break;

                case "LASER_BEAM":
                    this.DirType = oclLightDistributionType.LASER_BEAM;
                    break;

                default:
                    this.DirType = oclLightDistributionType.LAMBERTIAN;
                    break;
            }

            //Get Intensity in Watt
            this.bIntensityInWatt = bool.Parse(sourceOccurrence.GetAttribute("FX64_LightSource_Intensity_In_Watt", "true"));
        }

        public Inventor.ComponentOccurrence LightSourceOccurrence
        {
            get { return _lightSourceOccurrence; }
            set { _lightSourceOccurrence = value; }
        }

        /// <summary>
        /// Reads the GUID attribute on every access; when the attribute set or value is missing the
        /// indexer throws and a new random GUID is made instead. That fresh GUID is kept only in
        /// _lightSourceGUID and is not stored on the occurrence here, so each failing read returns
        /// a different value.
        /// </summary>
        public string LightSourceGUID
        {
            get
            {
                try
                {
                    _lightSourceGUID = LightSourceOccurrence.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_GUID"].Value.ToString();
                }
                catch
                {
                    //Create new GUID
                    _lightSourceGUID = Guid.NewGuid().ToString();
                }
                // Returns the value just stored by the try or the catch.
                return _lightSourceGUID;
            }
        }

        public FX64_Beam LightBeam
        {
            get { return lightBeam; }
            set { lightBeam = value; }
        }

        public bool bIntensityInWatt { get => _bIntensityInWatt; set => _bIntensityInWatt = value; }
        public oclLightDistributionType DirType { get => dirType; set => dirType = value; }

        /// <summary>
        /// Shows the occurrence name; LightSourceOccurrence must be set, otherwise reading Name
        /// throws.
        /// </summary>
        public override string ToString()
        {
            return _lightSourceOccurrence.Name;
        }

        /// <summary>
        /// Updates the Beam - updates all rays.
        /// </summary>
        /// <returns></returns>
        public bool InitializeBeam(FX64_LightSimClass caller)
        {
            //Spectrum of the Beam - set to white temporary
            LightBeam = new FX64_Beam(FX64_Utility.Spectrums[0], this._lightSourceGUID);

            // The beam is replaced by a fresh one on the first spectrum and the light faces are
            // queried again, so face attributes changed since the last read take effect; beam
            // settings loaded earlier from the occurrence are not carried over by this method.
            LightFaces = FX64_LightSourceCustom.GetLightFaces(LightSourceOccurrence);

            // Reports success whenever it gets here; errors from the beam constructor or
            // GetLightFaces leave as exceptions instead.
            return true;
        }

        private List<Inventor.FaceProxy> _lightFaces = new List<Inventor.FaceProxy>();

        public List<Inventor.FaceProxy> LightFaces
        {
            get { return _lightFaces; }
            set { _lightFaces = value; }
        }

        /// <summary>
        /// A method to get the light faces of the specified occurrence.
        /// </summary>
        /// <param name="argLightSourceOccurrence">The occurrence of a light source.</param>
        /// <returns></returns>
        public static List<Inventor.FaceProxy> GetLightFaces(Inventor.ComponentOccurrence argLightSourceOccurrence)
        {
            // Get all faces of occurrence that have the corresponding attribute
            // Query all attributes for the placed occurrence
            return argLightSourceOccurrence.SurfaceBodies[1].Faces.OfType<Inventor.FaceProxy>().Where(fp => fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"]
                    // Look for the light face attribute
                    && fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_LightFace"]
                    // Look for the checked state of the light face
                    && (!fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"]
                    || Convert.ToBoolean(fp.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Checked"].Value))).ToList<Inventor.FaceProxy>();
        }

        public static double[] DoubleArrayFromString(string input)
        {
            //Split the input into an array including the delimiters
            string[] splitInput = input.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

            //Create output array
            double[] result = new double[splitInput.Length];

            //Transform input into real values
            int Counter = 0;
            foreach (string s in splitInput)
            {
                //Convert the string
                result[Counter] = Convert.ToDouble(s.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);

                //Increment Counter
                Counter++;
            }

            //OK
            return result;
        }

        /// <summary>
        /// Inverse of DoubleArrayFromString: every value is followed by "||", so [1.5, -2] becomes
        /// "1.5||-2||", and an empty array produces no separators at all.
        /// </summary>
        public static string StringFromDoubleArray(double[] input)
        {
            StringBuilder sb = new StringBuilder();
            foreach (double d in input)
            {
                // The values are written with the invariant culture, and DoubleArrayFromString reads
                // them back under any culture, also those stored with a decimal comma.
                sb.Append(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append("||");
            }

            //OK
            return sb.ToString();
        }

        /// <summary>
        /// Removes the light source attributes from an occurrence.
        /// </summary>
        /// <param name="LightSourceOccurrence">The occurrence to free of a light source definition.</param>
        public static void RemoveLightSourceAttributesFromOccurrence(Inventor.ComponentOccurrence LightSourceOccurrence)
        {
            // Deletes light-source attributes of one occurrence. It asks the active assembly's
            // AttributeManager for every object carrying an attribute matching "FX64_LightSource*"
            // in the "FX64_Optic_Attributes" set, then keeps only the occurrence itself and face
            // proxies contained in it. Only the attribute names listed below are deleted; any
            // others in the set stay. Any exception is logged and swallowed.
            try
            {
                // Suppressed occurrences are skipped entirely and keep their attributes.
                if (!LightSourceOccurrence.Suppressed)
                {
                    //Cancel if there isn't an active ExternalAssembly Document
                    if (!(FX64_Utility.InvApp.ActiveDocument is Inventor.AssemblyDocument)) return;

                    // get the attribute manager
                    Inventor.AttributeManager oAttMan = ((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).AttributeManager;

                    // get a list of all FX64_Optic_Attributes in this document
                    Inventor.ObjectCollection objects = oAttMan.FindObjects("FX64_Optic_Attributes", "FX64_LightSource*");
                    Inventor.ComponentOccurrence tmpComponentOccurrence = null;
                    Inventor.FaceProxy tmpFaceProxy = null;
                    Inventor.AttributeSet tmpAttributeSet = null;

                    // FindObjects returns matches from the whole document, so each object is
                    // compared with the target occurrence before anything is deleted.
                    foreach (object tmpObj in objects)
                    {
                        // Occurrence-level attributes: each name is checked with NameIsUsed before
                        // it is indexed and deleted, so absent names are simply skipped.
                        if (tmpObj is Inventor.ComponentOccurrence)
                        {
                            tmpComponentOccurrence = tmpObj as Inventor.ComponentOccurrence;
                            if (tmpComponentOccurrence == LightSourceOccurrence)
                            {
                                tmpAttributeSet = tmpComponentOccurrence.AttributeSets["FX64_Optic_Attributes"];
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_SpectrumName"]) tmpAttributeSet["FX64_LightSource_SpectrumName"].Delete();
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_BeamLength"]) tmpAttributeSet["FX64_LightSource_BeamLength"].Delete();
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_MinIlluminance"]) tmpAttributeSet["FX64_LightSource_MinIlluminance"].Delete();
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_Intensity"]) tmpAttributeSet["FX64_LightSource_Intensity"].Delete();
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_Parallel"]) tmpAttributeSet["FX64_LightSource_Parallel"].Delete();
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_GUID"]) tmpAttributeSet["FX64_LightSource_GUID"].Delete();
                            }
                        }
                        else if (tmpObj is Inventor.FaceProxy)
                        {
                            tmpFaceProxy = tmpObj as Inventor.FaceProxy;
                            // Face-level attributes: only faces whose containing occurrence is the
                            // target lose their light-face and tolerance markers, the first of
                            // which GetLightFaces looks for.
                            if (tmpFaceProxy.ContainingOccurrence == LightSourceOccurrence)
                            {
                                tmpAttributeSet = tmpFaceProxy.AttributeSets["FX64_Optic_Attributes"];
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_LightFace"]) tmpAttributeSet["FX64_LightSource_LightFace"].Delete();
                                if (tmpAttributeSet.NameIsUsed["FX64_LightSource_FaceTolerances"]) tmpAttributeSet["FX64_LightSource_FaceTolerances"].Delete();
                            }
                        }
                    }
                }
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_LightSourceCustom > RemoveLightSource");
            }
        }

        /// <summary>
        /// Working state of GetRays kept on the instance: the source being processed, its faces,
        /// occurrence and beam, the per-face ray count and the collected rays. GetRays overwrites
        /// all of these on each call and PointsOnArea reads numberOfRays from here, so two GetRays
        /// calls on one instance must not overlap.
        /// </summary>
        private FX64_LightSourceCustom argSrc = null;
        private List<Inventor.FaceProxy> argLightFaces = null;
        private Inventor.ComponentOccurrence contaningOccurrence = null;
        private long numberOfRays = 0;
        private FX64_Beam argBeam = null;
        private int[] aiVertexIndices = new int[0];
        private List<FX64_LightRay> oRays = new List<FX64_LightRay>();

        /// <summary>
        /// A method to get a list of light rays from the specified occurrence using the settings of the beam for
        /// point distribution of the generated light rays.
        /// </summary>
        /// <param name="argSrc">A light source that must have it's properties already calculated (see <seealso cref="FX64_LightSourceCustom.InitializeBeam(FX64_LightSimClass)">InitializeBeam()</seealso>)</param>
        /// <param name="CalculationStopper">An optional argument to cancel the process.</param>
        /// <returns>Returns a list of light rays.</returns>
        public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings, Process CalculationStopper = null)
        {
            // Produces full rays rather than coordinates only, passing the stopper through
            // unchanged.
            return GetRays(argSrc, argSettings, false, CalculationStopper);
        }

        /// <summary>
        ///  A method to get a list of light rays from the specified occurrence using the settings of the beam for
        ///  point distribution of the generated light rays.
        /// </summary>
        /// <param name="argISrc">A light source that must have it's properties already calculated (see <seealso cref="FX64_LightSourceCustom.InitializeBeam(FX64_LightSimClass)">InitializeBeam()</seealso>)</param>
        /// <param name="bOnlyCoords">Whether to only calculate the vertices or include the rays in the list.</param>
        /// <param name="CalculationStopper">An optional argument to cancel the process.</param>
        /// <returns>Returns a list of light rays.</returns>
        public List<FX64_LightRay> GetRays(FX64_ILightSource argISrc, FX64_LightSimSettings argSettings, bool bOnlyCoords = false, Process CalculationStopper = null)
        {
            //Convert the general beam-data to the specified sub-class
            argSrc = argISrc as FX64_LightSourceCustom;

            //Reset the arguments
            argLightFaces = argSrc.LightFaces;
            contaningOccurrence = argSrc.LightSourceOccurrence;
            argBeam = argSrc.LightBeam;

            //Reset the arguments for vertices and normal vectors.
            adVertexCoords = new double[0];
            // Cleared at the start of every call so nothing from a previous call leaks into the
            // first face; the point arrays are replaced again for each face, while oRays keeps
            // growing across faces.
            adNormalVectors = new double[0];
            aiVertexIndices = new int[0];
            oRays = new List<FX64_LightRay>();

            try
            {
                // Each light face goes through the same four steps: ray count, start points with
                // normals, directions, and appending FX64_LightRay objects. Any return inside the
                // loop ends the whole call and discards the rays gathered from earlier faces.
                foreach (Inventor.FaceProxy lightFace in argLightFaces)
                {
                    //If this has been cancelled from the outside then end method.
                    if (CalculationStopper != null && CalculationStopper.HasExited)
                    {
                        // An exited stopper process means cancellation: oRays is cleared and null
                        // returned, the same value other failures give.
                        oRays = null;
                        return null;
                    }

                    //Calculate the number of rays each face will generate
                    if (argSrc.LightBeam.DensityType == FX64_Beam.DensityEnum.Total)
                    {
                        // In Total mode every light face gets the full TotalRays count; the count
                        // is not divided among the faces.
                        if (bOnlyCoords)
                        {
                            numberOfRays = Convert.ToInt64(argSrc.LightBeam.TotalRays);
                        }
                        else
                        {
                            // For ray display only the DebugRaysPercentage share is made: 10000
                            // total rays at 5 % gives 500. Convert.ToInt64 rounds half to even, so
                            // 2.5 becomes 2.
                            numberOfRays = Convert.ToInt64(argSrc.LightBeam.TotalRays * (FX64_Utility.LambdaSpectApplication.GeneralSettings.DebugRaysPercentage / 100d));
                        }
                    }
                    else
                    {
                        // RaysPerMM2 * Area of face (convert m^2 to mm^2) * Percentage of debug-rays
                        if (bOnlyCoords)
                        {
                            // Evaluator.Area is in Inventor's internal unit, square centimetres,
                            // and the factor 100 turns it into mm² so RaysPerMM2 applies: 2
                            // rays/mm² on a 3 cm² face gives 2 × 3 × 100 = 600 rays.
                            numberOfRays = Convert.ToInt64(argSrc.LightBeam.RaysPerMM2 * lightFace.Evaluator.Area * 100);
                        }
                        else
                        {
                            numberOfRays = Convert.ToInt64(argSrc.LightBeam.RaysPerMM2 * lightFace.Evaluator.Area * 100 * (FX64_Utility.LambdaSpectApplication.GeneralSettings.DebugRaysPercentage / 100d));
                        }
                    }

                    //Distribute the Points on the Area
                    if (bOnlyCoords)
                    {
                        // Coordinates-only calls always use the area distribution, whatever
                        // DebugRayType says.
                        PointsOnArea(argISrc, CalculationStopper, lightFace);
                    }
                    else
                    {
                        // DebugRayType decides how start points are placed; Area and Point
                        // continue to the random direction sampling below, while Edge and
                        // LineX/LineY get deterministic fans.
                        switch (argISrc.LightBeam.DebugRayType)
                        {
                            case FX64_Beam.DebugRayEnum.Area:
                                PointsOnArea(argISrc, CalculationStopper, lightFace);
                                break;

                            case FX64_Beam.DebugRayEnum.LineX:
                            case FX64_Beam.DebugRayEnum.LineY:
                                {
                                    // A single normal is copied to every line point below, so any
                                    // non-planar face stops the whole call with an error box, in
                                    // German or English depending on FX64_Utility.Language, and a
                                    // null result.
                                    if (!(lightFace.SurfaceType == Inventor.SurfaceTypeEnum.kPlaneSurface))
                                    {
                                        string localeStr = "";
                                        if (FX64_Utility.Language == "Deutsch")
                                        {
                                            localeStr = "Die Linienverteilung funktioniert nur bei planaren Flächen.";
                                        }
                                        else
                                        {
                                            localeStr = "The Line Distribution option requires a planar face";
                                        }
                                        MessageBox.Show(localeStr, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return null;
                                    }

                                    // PointCoords represents the start point of the line.
                                    var PointCoords = new double[0];

                                    // CenterPointCoords represents the center of the face.
                                    var CenterPointCoords = new double[0];

                                    // range of parameters of the face.
                                    Inventor.Box2d lightFaceParams = lightFace.Evaluator.ParamRangeRect;

                                    // Get the Center of the light face.
                                    var FaceCenterParams = new double[] { (lightFaceParams.MaxPoint.X + lightFaceParams.MinPoint.X) / 2, (lightFaceParams.MaxPoint.Y + lightFaceParams.MinPoint.Y) / 2 };

                                    // Get the coordinates of the center of the light source.
                                    lightFace.Evaluator.GetPointAtParam(ref FaceCenterParams, ref CenterPointCoords);

                                    // Get the parameters of the axis's start point of the light source.
                                    double[] PointParams;
                                    // LineX starts at the minimum U edge at mid V and runs through
                                    // the centre along U; LineY starts at the minimum V edge at
                                    // mid U and runs along V. DistributePointsOnLine mirrors the
                                    // start through the centre to reach the other end.
                                    if (argISrc.LightBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineX)
                                    {
                                        PointParams = new double[] { lightFaceParams.MinPoint.X, (lightFaceParams.MaxPoint.Y + lightFaceParams.MinPoint.Y) / 2 };
                                    }
                                    else
                                    {
                                        PointParams = new double[] { (lightFaceParams.MaxPoint.X + lightFaceParams.MinPoint.X) / 2, lightFaceParams.MinPoint.Y };
                                    }

                                    //Get the Points of the Axis
                                    lightFace.Evaluator.GetPointAtParam(ref PointParams, ref PointCoords);

                                    //Distribute Points on the line
                                    DistributePointsOnLine(this.numberOfRays, PointCoords, CenterPointCoords, ref adVertexCoords);

                                    //Resize the normal vectors
                                    Array.Resize(ref adNormalVectors, adVertexCoords.Length);

                                    //create some auxilary vectors
                                    var normalCoordArr = new double[3];
                                    var evalReturn = new Inventor.SolutionNatureEnum[3];
                                    var ptOnFaceCoords = new double[3];
                                    var faceParamReturn = new double[1];
                                    var ReturnParams = new double[2];

                                    // The plane's normal is taken once, at Inventor's PointOnFace;
                                    // ReturnParams serves as both guess and output of
                                    // GetParamAtPoint. If evaluation throws, a log line is written
                                    // and whatever normalCoordArr then holds is copied to all
                                    // points.
                                    try
                                    {
                                        //Get the normal at the light-face
                                        lightFace.PointOnFace.GetPointData(ref ptOnFaceCoords);

                                        // get the UV Parameter of the closest point to the vertices, as we need that to get the normal.
                                        lightFace.Evaluator.GetParamAtPoint(ref ptOnFaceCoords, ref ReturnParams, ref faceParamReturn, ref ReturnParams, ref evalReturn);

                                        // Get Normal
                                        lightFace.Evaluator.GetNormal(ref ReturnParams, ref normalCoordArr);
                                    }
                                    catch
                                    {
                                        FX64_Utility.Log("Exception in LightSourceCustom > GetRays");
                                    }

                                    // The normal vector is the same for all vertices. Use a clone of the normal vector for this.
                                    for (int i = 0; i < numberOfRays; i++)
                                    {
                                        // adNormalVectors was resized to adVertexCoords.Length,
                                        // numberOfRays × 3, so slot i × 3 fits for every i.
                                        normalCoordArr.CopyTo(adNormalVectors, i * 3);
                                    }

                                    break;
                                }

                            // Edge layout: one ray at each distinct corner vertex, the rest spread
                            // along the edges in proportion to their lengths, then one normal per
                            // point.
                            case FX64_Beam.DebugRayEnum.Edge:
                                {
                                    var evalReturn = new Inventor.SolutionNatureEnum[3];
                                    var ptOnFaceCoords = new double[3];
                                    var faceParamReturn = new double[1];
                                    var PointParams = new double[2];
                                    var normalCoordArr = new double[3];
                                    var TempVertexCoords = new double[3];
                                    var ParamReturn = new double[1];
                                    var edgeRays = new double[0];
                                    var outParams = new double[1];
                                    var inParams = new double[1];
                                    var solNatures = new Inventor.SolutionNatureEnum[0];
                                    double EdgeLength = 0;
                                    double AllEdgesLength = 0;
                                    var EdgeRays = new List<double>();
                                    Inventor.Box2d lightFaceParams = lightFace.Evaluator.ParamRangeRect;
                                    List<double> EdgeLengths = new List<double>();

                                    //measure length of all edges
                                    foreach (Inventor.Edge ed in lightFace.Edges)
                                    {
                                        // Each edge's length is measured over its full parameter
                                        // range; EdgeLengths keeps them in the order of
                                        // lightFace.Edges, which the loop below reads with the
                                        // 1-based index i + 1.
                                        ed.Evaluator.GetParamExtents(out double start, out double end);
                                        ed.Evaluator.GetLengthAtParam(start, end, out EdgeLength);
                                        EdgeLengths.Add(EdgeLength);
                                        AllEdgesLength += EdgeLength;
                                    }

                                    //Determine how many rays are distributed along the edges
                                    //number of edges * ceiling(how many rays per edge)
                                    int numOfEdgeRays = lightFace.Edges.Count * (int)Math.Ceiling(((double)this.numberOfRays) / ((double)lightFace.Edges.Count));

                                    //store edge start and end points of faces that are closed in new list
                                    List<Inventor.Point> EdgeVertices = new List<Inventor.Point>();
                                    // Vertices shared by neighbouring edges are kept once: points
                                    // closer than 0.00001 in every coordinate count as the same,
                                    // so a closed loop of four edges yields four corner points.
                                    foreach (Inventor.Edge curEdge in lightFace.Edges)
                                    {
                                        if (!EdgeVertices.Any(pt => (Math.Abs(pt.X - curEdge.StartVertex.Point.X) < 0.00001) && (Math.Abs(pt.Y - curEdge.StartVertex.Point.Y) < 0.00001) && (Math.Abs(pt.Z - curEdge.StartVertex.Point.Z) < 0.00001)))
                                        {
                                            EdgeVertices.Add(curEdge.StartVertex.Point);
                                        }
                                        if (!EdgeVertices.Any(pt => (Math.Abs(pt.X - curEdge.StopVertex.Point.X) < 0.00001) && (Math.Abs(pt.Y - curEdge.StopVertex.Point.Y) < 0.00001) && (Math.Abs(pt.Z - curEdge.StopVertex.Point.Z) < 0.00001)))
                                        {
                                            EdgeVertices.Add(curEdge.StopVertex.Point);
                                        }
                                    }
                                    //Add vertices-points to rays list
                                    EdgeRays.AddRange(EdgeVertices.SelectMany(vx => new double[] { vx.X, vx.Y, vx.Z }));

                                    //Adjust to specified number of rays to generate
                                    numOfEdgeRays = numOfEdgeRays - EdgeVertices.Count;


                                    //determine length portion for one ray
                                    if (numOfEdgeRays > 0)
                                    {
                                        // Remaining rays are spread by length. 10 requested rays
                                        // on a square of four 2 cm edges: numOfEdgeRays = 4 ×
                                        // ceil(10 / 4) = 12, minus 4 corners leaves 8, RayPortion
                                        // = 8 / 8 = 1, so each edge gets ceil(2 / 1) = 2 points
                                        // spaced 2/3 apart, 12 rays in total. Because of the
                                        // ceilings the total can exceed the requested count.
                                        double RayPortion = AllEdgesLength / numOfEdgeRays;
                                        double edgeRayPortion = 0;
                                        int numRayPerEdge = 0;

                                        double[] TempEdgeRays = new double[3];

                                        //evaluate edge by edge
                                        for (int i = 0; i < lightFace.Edges.Count; i++)
                                        {
                                            //Determine how many rays are distributed along this edge (in what interval)
                                            numRayPerEdge = (int)Math.Ceiling(EdgeLengths[i] / RayPortion);
                                            // Dividing by numRayPerEdge + 1 keeps the new points
                                            // strictly between the edge ends, which already carry
                                            // corner points.
                                            edgeRayPortion = EdgeLengths[i] / (numRayPerEdge + 1);

                                            // The start parameter goes to outParams[0];
                                            // inParams[0] receives the end parameter but is
                                            // overwritten with each sampled parameter below.
                                            lightFace.Edges[i + 1].Evaluator.GetParamExtents(out outParams[0], out inParams[0]);

                                            //create rays along edge
                                            for (int j = 0; j < numRayPerEdge; j++)
                                            {
                                                //transform length value of single edge parameter value
                                                lightFace.Edges[i + 1].Evaluator.GetParamAtLength(outParams[0], edgeRayPortion * (j + 1), out double pos);
                                                inParams[0] = pos;

                                                //get x,y,z at a point along the edge
                                                lightFace.Edges[i + 1].Evaluator.GetPointAtParam(ref inParams, ref TempEdgeRays);


                                                //add ray vertices to list
                                                EdgeRays.AddRange(TempEdgeRays);
                                            }
                                        }

                                    }

                                    // Corner points come first in the array, followed by the edge
                                    // points edge by edge.
                                    adVertexCoords = EdgeRays.ToArray();

                                    // Convert the VertexCoords to an array otherwise the clone()-method won't work(?)
                                    var PointCoordsConv = new double[0];
                                    // GetParamAtPoint takes the point array by ref, so a copy is
                                    // passed and adVertexCoords itself is not handed over.
                                    PointCoordsConv = (double[])adVertexCoords.Clone();

                                    //Create a second NormalCoord Array - Size is calculated as numberofVertices / 3

                                    adNormalVectors = new double[adVertexCoords.Length];

                                    evalReturn = new Inventor.SolutionNatureEnum[0];
                                    faceParamReturn = new double[0];
                                    // Two UV values per point: the batched calls map all points at
                                    // once and return one normal per point in vertex order. If
                                    // they throw, only a log line is written and adNormalVectors
                                    // stays as allocated.
                                    PointParams = new double[adVertexCoords.Length / 3 * 2];

                                    try
                                    {
                                        //get the uv-parameter of n
                                        lightFace.Evaluator.GetParamAtPoint(ref PointCoordsConv, ref PointParams, ref faceParamReturn, ref PointParams, ref evalReturn);

                                        //get normal direction vector of each point at the face.
                                        lightFace.Evaluator.GetNormal(ref PointParams, ref adNormalVectors);
                                    }
                                    catch
                                    {
                                        FX64_Utility.Log("Exception: FX64_LightSourceCustom > GetRays");
                                    }
                                    break;
                                }
                            // Point layout: every ray starts at the surface point at the centre of
                            // the UV range, with the normal there, repeated numberOfRays times.
                            case FX64_Beam.DebugRayEnum.Point:
                                {
                                    var TempEdgeRays = new double[3];
                                    var normalCoordArr = new double[3];
                                    var EdgeRays = new List<double>();
                                    var TempNormalRays = new List<double>();
                                    var lightFaceParams = lightFace.Evaluator.ParamRangeRect;
                                    var FaceCenterParams = new double[] { (lightFaceParams.MaxPoint.X + lightFaceParams.MinPoint.X) / 2, (lightFaceParams.MaxPoint.Y + lightFaceParams.MinPoint.Y) / 2 };
                                    lightFace.Evaluator.GetPointAtParam(ref FaceCenterParams, ref TempEdgeRays);
                                    lightFace.Evaluator.GetNormal(ref FaceCenterParams, ref normalCoordArr);

                                    //Set all rays to the same point, according to the avail. number of rays
                                    for (int i = 0; i < this.numberOfRays; i++)
                                    {
                                        EdgeRays.AddRange(TempEdgeRays);
                                        TempNormalRays.AddRange(normalCoordArr);
                                    }

                                    //Set to main array
                                    this.adVertexCoords = EdgeRays.ToArray();
                                    this.adNormalVectors = TempNormalRays.ToArray();
                                }
                                break;

                            // An unknown DebugRayType ends the whole call with null.
                            default:
                                return null;
                        }
                    }

                    // TransMAT is a 4 × 4 matrix in row-major order; ApplyTransformation uses only
                    // its upper-left 3 × 3 block.
                    var TransMAT = new double[16];
                    var TempPoints = new double[] { 0d, 0d, 0d };
                    var RayDir = new double[] { 0d, 0d, 0d };
                    var TempRayDir = new double[] { 0d, 0d, 0d };
                    var theta1Max = 0d;
                    var theta2Max = 0d;

                    //Calculating X and Y deviations (multiplied by cos(deviation) for performance)
                    var cosTheta1Max = 0d;
                    var cosTheta2Max = 0d;
                    var TransMatSimple = false;
                    var Rnd = new Random();
                    double[] DirectionX = new double[3];
                    double[] DirectionY = new double[3];

                    //Calculate possible deviation-vectors in X and Y Direction
                    if (argSrc.LightBeam.DeviationType == FX64_Beam.DeviationTypeEnum.SquareDeviation && (argSrc.LightBeam.DeviationAngleX > 0 || argSrc.LightBeam.DeviationAngleY > 0))

                    {
                        // The face's U and V directions are needed only for square deviation;
                        // otherwise DirectionX and DirectionY stay zero vectors and are not read.
                        CalculateXYDirections(out DirectionX, out DirectionY, lightFace);
                    }

                    //Calculate alternative for different Beam Types!

                    if (bOnlyCoords || argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.Area || argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.Point)
                    {
                        // Deviation angles in degrees become cosines of the cone half-angles for
                        // the samplers: 30° gives cos(π/6) ≈ 0.866, and 0° gives 1, a cone
                        // collapsed onto the normal. On a planar face the local frame is built
                        // once from the plane and TransMatSimple marks that.
                        cosTheta1Max = Math.Cos(argSrc.LightBeam.DeviationAngleX / 180 * Math.PI);
                        cosTheta2Max = Math.Cos(argSrc.LightBeam.DeviationAngleY / 180 * Math.PI);

                        //Get transformation matrix only if it's a plane.
                        if (lightFace.Geometry is Inventor.Plane) { GetTransformation(lightFace, ref TransMAT); TransMatSimple = true; }
                        // Collects one Gaussian weight per vertex, filled only on the LASER_BEAM
                        // path.
                        List<double> SprIntensityList = new List<double>();

                        var LambdaSpect = argSrc.LightBeam.InitialSpectrum;

                        // Directions are resampled only when DirType is not the enum's zero value
                        // and both deviation angles are non-zero; otherwise the surface normals
                        // from the placement step become the ray directions unchanged. The ratio
                        // stays 1 unless laser weights were collected, in which case it scales
                        // them to sum to the beam intensity.
                        double SprectrumIntensityRatio = 1;

                        //if the direction is either lambertian or isotropic (==random) - remove deviations
                        if (argSrc.DirType != 0 && (argISrc.LightBeam.DeviationAngleX != 0 && argSrc.LightBeam.DeviationAngleY != 0))
                        {
                            theta1Max = argSrc.LightBeam.DeviationAngleX / 180 * Math.PI;
                            theta2Max = argSrc.LightBeam.DeviationAngleY / 180 * Math.PI;

                            SprIntensityList = new List<double>();

                            for (int i = 0; i < adVertexCoords.Length; i += 3)
                            {
                                // Testing i against multiples of 300 polls the stopper at every
                                // 100th vertex instead of every vertex.
                                if (i % 300 == 0)
                                {
                                    //If this has been cancelled from the outside then end method.
                                    if (CalculationStopper != null && CalculationStopper.HasExited)
                                    {
                                        oRays = null;
                                        return null;
                                    }
                                }

                                // Square deviation with any positive angle works in world space:
                                // the normal is tilted by random angles within ±DeviationAngleX
                                // along the face's U direction and ±DeviationAngleY along V, and
                                // no transformation matrix is involved.
                                if (argSrc.LightBeam.DeviationType == FX64_Beam.DeviationTypeEnum.SquareDeviation && (argSrc.LightBeam.DeviationAngleX > 0 || argSrc.LightBeam.DeviationAngleY > 0))
                                {
                                    RayDir[0] = adNormalVectors[i];
                                    RayDir[1] = adNormalVectors[i + 1];
                                    RayDir[2] = adNormalVectors[i + 2];

                                    GetVectorRectangle(DirectionX, DirectionY, theta1Max, theta2Max, ref RayDir, ref Rnd);

                                    RayDir = FX64_Math.SetVectorLength(RayDir, 1);
                                }
                                else
                                {
                                    //Change Angle/Direction based on transmission type
                                    if (argSrc.DirType == oclLightDistributionType.ISOTROPIC)
                                    { GetVectorIsotropic2DA(ref cosTheta1Max, ref cosTheta2Max, ref Rnd, out RayDir); }
                                    else if (argSrc.DirType == oclLightDistributionType.LASER_BEAM)
                                    { GetVectorGaussian2DA(ref cosTheta1Max, ref cosTheta2Max, ref Rnd, out RayDir, out double sprintensity); SprIntensityList.Add(sprintensity); }
                                    else
                                    { GetVectorLambertian2DA(ref cosTheta1Max, ref cosTheta2Max, ref Rnd, out RayDir); }

                                    // For a non-planar face the frame is rebuilt at each vertex
                                    // from its own position and normal, so the sample's local z
                                    // axis follows the curved surface.
                                    if (!TransMatSimple)
                                    {
                                        TempPoints[0] = adVertexCoords[i + 0];
                                        TempPoints[1] = adVertexCoords[i + 1];
                                        TempPoints[2] = adVertexCoords[i + 2];

                                        TempRayDir[0] = adNormalVectors[i + 0];
                                        TempRayDir[1] = adNormalVectors[i + 1];
                                        TempRayDir[2] = adNormalVectors[i + 2];

                                        GetTransformation(ref TempPoints, ref TempRayDir, ref TransMAT, ref Rnd);
                                    }

                                    RayDir = FX64_Math.SetVectorLength(RayDir, 1);

                                    // The sample was drawn around local z; multiplying by the
                                    // frame turns local z into the face normal, and because only
                                    // the 3 × 3 part is used the result stays a direction, not a
                                    // point.
                                    ApplyTransformation(ref TransMAT, ref RayDir);
                                }


                                adNormalVectors[i + 0] = RayDir[0];
                                adNormalVectors[i + 1] = RayDir[1];
                                adNormalVectors[i + 2] = RayDir[2];


                            }

                            //Create intensity correction for sprectra (needed for laser beam type spectra)
                            if (SprIntensityList.Count > 0) SprectrumIntensityRatio = argSrc.LightBeam.Intensity / SprIntensityList.Sum();
                        }

                        // Coordinates-only calls end here with null after the first face; the
                        // caller then reads adVertexCoords and adNormalVectors, which hold that
                        // face's points and directions.
                        if (bOnlyCoords) { return null; }

                        //Add new ray to list
                        for (int i = 0; i <= adVertexCoords.Length - 3; i += 3)
                        {
                            //Add spectrum to light source list and specify ray spectrum index
                            if (i % 300 == 0)
                            {
                                //If this has been cancelled from the outside then end method.
                                if (CalculationStopper != null && CalculationStopper.HasExited)
                                {
                                    oRays = null;
                                    return null;
                                }
                            }

                            // One ray per vertex triple; WaveColorID 0 stays for every
                            // distribution except LASER_BEAM.
                            oRays.Add(new FX64_LightRay(argBeam));
                            oRays[oRays.Count - 1].WaveColorID = 0;
                            oRays[oRays.Count - 1].Vertices.Add(new double[] { adVertexCoords[i], adVertexCoords[i + 1], adVertexCoords[i + 2] });
                            oRays[oRays.Count - 1].Direction = new double[] { adNormalVectors[i], adNormalVectors[i + 1], adNormalVectors[i + 2] };

                            if (argSrc.DirType == oclLightDistributionType.LASER_BEAM)
                            {
                                int sprID;
                                // Each laser ray gets its own sub-spectrum: its Gaussian weight
                                // times the ratio scales the initial spectrum, and the index
                                // returned by AddSubRaySpectrum becomes both WaveColorID and
                                // InitialSpectrumID. Weights 2, 1, 1 with beam intensity 8 give
                                // ratio 2 and scaled weights 4, 2, 2, which sum to the intensity.
                                // Without weights every ray gets the spectrum scaled by 1.
                                if (SprIntensityList.Count != 0) { oRays[oRays.Count - 1].WaveColorID = oRays[oRays.Count - 1].InitialSpectrumID = sprID = argSrc.LightBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(SprIntensityList[i / 3] * SprectrumIntensityRatio, LambdaSpect)); }
                                else { oRays[oRays.Count - 1].WaveColorID = oRays[oRays.Count - 1].InitialSpectrumID = sprID = argSrc.LightBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(1 * SprectrumIntensityRatio, LambdaSpect)); }
                            }
                        }
                    }
                    else if (argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.Edge)
                    {
                        //Check whether a deviation is necessary or not
                        if (argBeam.DeviationAngleX > 0 || argBeam.DeviationAngleY > 0)
                        {
                            //Declare general vars
                            var evalReturn = new Inventor.SolutionNatureEnum[3];
                            var TempParam = new double[1];
                            var PointOnFace = new double[3];
                            var TempParams = new double[0];
                            var CenterPoint = new double[3];
                            Inventor.Box2d lightFaceParams = lightFace.Evaluator.ParamRangeRect;

                            //Calculated vars
                            var xPointCalc = new double[3];
                            var PointPointAtLine = new double[3];

                            var LengthDirectionCenter = new double[3];
                            var LengthDirectionNormal = new double[3];
                            double Angle = 0, lengTan = 0, normAngle = 0, normTan = 0;

                            //Get the Center of the light face.
                            var FaceCenterParams = new double[] { (lightFaceParams.MaxPoint.X + lightFaceParams.MinPoint.X) / 2, (lightFaceParams.MaxPoint.Y + lightFaceParams.MinPoint.Y) / 2 };
                            // Parameter points at (mid U, min V) and (min U, mid V); together with
                            // the centre they give two in-face vectors, LengthDirectionCenter
                            // along V and LengthDirectionNormal along U, which carry the sideways
                            // tilt of the edge rays below.
                            var FaceNormalXParams = new double[] { (lightFaceParams.MaxPoint.X + lightFaceParams.MinPoint.X) / 2, lightFaceParams.MinPoint.Y };
                            var FaceNormalYParams = new double[] { lightFaceParams.MinPoint.X, (lightFaceParams.MaxPoint.Y + lightFaceParams.MinPoint.Y) / 2 };

                            // Get the coordinates of the center of the light source.
                            lightFace.Evaluator.GetPointAtParam(ref FaceCenterParams, ref CenterPoint);

                            lightFace.Evaluator.GetPointAtParam(ref FaceNormalXParams, ref xPointCalc);
                            lightFace.Evaluator.GetPointAtParam(ref FaceNormalYParams, ref PointPointAtLine);

                            // Vector to create MAIN Length-Line (P1 to P2)
                            LengthDirectionCenter = FX64_Math.VectorTo(xPointCalc, CenterPoint);

                            // Vector to create Normal Length-Line (Pn(x/y)nl to Pn(x/y)cp) X Orientation
                            LengthDirectionNormal = FX64_Math.VectorTo(PointPointAtLine, CenterPoint);

                            // Declare used (loop) vars here
                            var normalCoords = new double[3];
                            var vertexCoords = new double[3];
                            double angleCone;
                            double lengTan2;
                            double normAngle2;
                            double normTan2;

                            var newDirection = new double[3];
                            var tempAdjustmentLength = new double[3];
                            var rayPoint = new double[3];
                            var TempParams2 = new double[0];

                            TempParam = new double[] { 0 };

                            // Edge rays fan outward: each vertex's UV offset from the centre,
                            // divided by half the UV range, scales the deviation angle, so points
                            // on the parameter boundary tilt by the full angle and points at the
                            // centre not at all.
                            for (int i = 0; i < adVertexCoords.Length; i += 3)
                            {
                                if (i % 300 == 0)
                                {
                                    //If this has been cancelled from the outside then end method.
                                    if (CalculationStopper != null && CalculationStopper.HasExited)
                                    {
                                        oRays = null;
                                        return null;
                                    }
                                }

                                // Surface normals
                                normalCoords = new double[] { adNormalVectors[i], adNormalVectors[i + 1], adNormalVectors[i + 2] };

                                // XYZ coord of ray
                                vertexCoords = new double[] { adVertexCoords[i], adVertexCoords[i + 1], adVertexCoords[i + 2] };

                                // Transform Point positions to 2D point on surface
                                lightFace.Evaluator.GetParamAtPoint(ref vertexCoords, ref TempParams2, ref TempParam, ref TempParams2, ref evalReturn);

                                // The ref call may have changed or replaced vertexCoords, so the
                                // start point is rebuilt from adVertexCoords.
                                vertexCoords = new double[] { adVertexCoords[i], adVertexCoords[i + 1], adVertexCoords[i + 2] };

                                // Length between end point of main length line: as absolute distance
                                normAngle = TempParams2[0] - FaceCenterParams[0];
                                normAngle2 = TempParams2[1] - FaceCenterParams[1];

                                // Calculate angle (sinus and tangent) - 2 ways (to handle + and - direction)
                                angleCone = (argBeam.DeviationAngleX / 180 * Math.PI) * (normAngle / (Math.Abs(lightFaceParams.MinPoint.X - lightFaceParams.MaxPoint.X) / 2));
                                lengTan = Math.Tan(angleCone);

                                angleCone = (argBeam.DeviationAngleY / 180 * Math.PI) * (normAngle2 / (Math.Abs(lightFaceParams.MinPoint.Y - lightFaceParams.MaxPoint.Y) / 2));
                                lengTan2 = Math.Tan(angleCone);

                                // Project tangent onto direction vector to get x/y offset in absolute values;
                                tempAdjustmentLength = FX64_Math.SetVectorLength(LengthDirectionNormal, lengTan);
                                // The tilt is built as a point: vertex plus normal plus both
                                // tangent-length offsets, and the ray direction is the vector
                                // between the vertex and that point.
                                rayPoint = FX64_Math.TranslatePoint(vertexCoords, normalCoords);
                                rayPoint = FX64_Math.TranslatePoint(rayPoint, tempAdjustmentLength);

                                // Additional Y orientation
                                tempAdjustmentLength = FX64_Math.SetVectorLength(LengthDirectionCenter, lengTan2);

                                rayPoint = FX64_Math.TranslatePoint(rayPoint, tempAdjustmentLength);

                                // Set direction to normalcoords - rayPoint
                                newDirection = FX64_Math.VectorTo(vertexCoords, rayPoint);

                                // Deviated edge rays keep WaveColorID 0; this layout does no
                                // spectrum handling.
                                oRays.Add(new FX64_LightRay(argBeam));
                                oRays[oRays.Count - 1].WaveColorID = 0;
                                oRays[oRays.Count - 1].Vertices.Add(vertexCoords);
                                oRays[oRays.Count - 1].Direction = newDirection;
                            }
                        }
                        else
                        {
                            // Without deviation the edge rays point along the surface normals
                            // found for each point.
                            for (int i = 0; i <= adVertexCoords.Length - 3; i += 3)
                            {
                                oRays.Add(new FX64_LightRay(argBeam));
                                oRays[oRays.Count - 1].WaveColorID = 0;
                                oRays[oRays.Count - 1].Vertices.Add(new double[] { adVertexCoords[i], adVertexCoords[i + 1], adVertexCoords[i + 2] });
                                oRays[oRays.Count - 1].Direction = new double[] { adNormalVectors[i], adNormalVectors[i + 1], adNormalVectors[i + 2] };
                            }
                        }
                    }
                    else if (argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineX || argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineY)
                    {
                        // Get current deviation.
                        var Deviation = 0d;

                        // Line rays fan symmetrically: the first ray is tilted by +Deviation, each
                        // next one by partialDeviation less, and the last by −Deviation. With 5
                        // rays and 10°, (15 − 1) / 3 is integer 4, so the step is 20 / 4 = 5° and
                        // the angles are 10°, 5°, 0°, −5°, −10°. With one ray the divisor is 0 and
                        // the step is not finite, but only the first ray, with the full deviation,
                        // is built. If no points exist, reading adNormalVectors[0] throws and the
                        // outer catch returns null.
                        if (argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineX) Deviation = argBeam.DeviationAngleX;
                        else Deviation = argBeam.DeviationAngleY;

                        // Get normal of first Ray
                        var normalCoords = new double[] { adNormalVectors[0], adNormalVectors[1], adNormalVectors[2] };

                        // Make Normal to unit vector.
                        normalCoords = FX64_Math.SetVectorLength(normalCoords, 1);

                        // Set initial deviation.
                        var initialDeviation = Deviation;

                        // Set amplitude of spread.
                        var partialDeviation = initialDeviation * 2 / ((adVertexCoords.Length - 1) / 3);

                        //Get Start and End Points
                        var vertexStartCoords = new double[] { adVertexCoords[0], adVertexCoords[1], adVertexCoords[2] };
                        // The vector between the last and the first point gives the line's
                        // direction; tilt offsets are laid along it, so all rays stay in the plane
                        // of the line and the face normal.
                        var vertexStopCoords = new double[] { adVertexCoords[adVertexCoords.Length - 3], adVertexCoords[adVertexCoords.Length - 2], adVertexCoords[adVertexCoords.Length - 1] };

                        // Get main length
                        var mainLength = FX64_Math.VectorTo(vertexStopCoords, vertexStartCoords);

                        // Get Secondary adjustment length
                        var subLength = FX64_Math.VectorTo(vertexStopCoords, vertexStartCoords);

                        // Create declared vars here
                        var vertexCoords = new double[3];
                        var tempAdjustmentLength = new double[3];
                        var newDirection = new double[3];
                        double angleCone;
                        double normTan;
                        var currentDeviation = 0d;

                        // Adjust ray directions
                        for (int i = 0; i < adVertexCoords.Length; i += 3)
                        {
                            if (i % 300 == 0)
                            {
                                //If this has been cancelled from the outside then end method.
                                if (CalculationStopper != null && CalculationStopper.HasExited)
                                {
                                    oRays = null;
                                    return null;
                                }
                            }

                            // Calc current cone angle
                            currentDeviation = initialDeviation / 180 * Math.PI;

                            // Get tangent of current angle
                            normTan = Math.Tan(currentDeviation);

                            // Get adjustment vector
                            tempAdjustmentLength = FX64_Math.SetVectorLength(subLength, normTan);

                            // Create vertex coords
                            vertexCoords = new double[] { adVertexCoords[i], adVertexCoords[i + 1], adVertexCoords[i + 2] };

                            // Translate Point (First x/y Position, then adjustment in x/y direction)
                            newDirection = FX64_Math.TranslatePoint(vertexCoords, normalCoords);
                            // Vertex plus normal plus tan(current angle) along the line gives the
                            // aim point; at 10° the sideways offset is tan(10°) ≈ 0.176.
                            newDirection = FX64_Math.TranslatePoint(newDirection, tempAdjustmentLength);

                            // Get Ray direction
                            newDirection = FX64_Math.VectorTo(vertexCoords, newDirection);

                            // Add to array
                            oRays.Add(new FX64_LightRay(argBeam));
                            oRays[oRays.Count - 1].WaveColorID = 0;
                            oRays[oRays.Count - 1].Vertices.Add(vertexCoords);
                            oRays[oRays.Count - 1].Direction = newDirection;

                            // Reduce initial deviation
                            initialDeviation -= partialDeviation;
                        }
                    }
                }

                // All faces done: the rays of every light face are returned in face order.
                return oRays;
            }
            catch
            {
                // Any exception in the loop, including Inventor evaluation errors, is logged and
                // reported as null, the same result as cancellation.
                FX64_Utility.Log("Exception: FX64_LightSourceCustom > GetRays");
                return null;
            }
        }

        /// <summary>
        /// Scratch axes of the per-vertex GetTransformation, static and shared by every instance
        /// and thread.
        /// </summary>
        private static double[] randomVector = new double[3];
        private static double[] xAxis = new double[3];
        private static double[] yAxis = new double[3];
        private static double[] zAxis = new double[3];

        /// <summary>
        /// Deviates the given ray direction within the rectangular angle limits.
        /// Uses simple rectangular method.
        /// </summary>
        /// <param name="rayDirection"></param>
        private static void GetVectorRectangle(double[] direction_X, double[] direction_Y, double theta_max_X, double theta_max_Y, ref double[] rayDirection, ref Random rng)
        {
            //Map to new interval
            theta_max_X = theta_max_X * (rng.NextDouble() * 2 - 1);
            // Each limit is scaled by a random factor in [−1, 1), so the tilt angle lies anywhere
            // between −θ and +θ; 10° with NextDouble 0.75 gives 5°.
            theta_max_Y = theta_max_Y * (rng.NextDouble() * 2 - 1);

            // The tangent turns each angle into a sideways length relative to the direction; the
            // summed vector is not unit length, which GetRays corrects with SetVectorLength.
            direction_X = FX64_Math.SetVectorLength(direction_X, Math.Tan(theta_max_X));
            direction_Y = FX64_Math.SetVectorLength(direction_Y, Math.Tan(theta_max_Y));

            //Transform Position
            rayDirection = FX64_Math.TranslatePoint(rayDirection, direction_X);
            rayDirection = FX64_Math.TranslatePoint(rayDirection, direction_Y);
        }

        /// <summary>
        /// A method to create points on an area.
        /// </summary>
        /// <param name="argISrc"></param>
        /// <param name="CalculationStopper"></param>
        /// <param name="lightFace"></param>
        private void PointsOnArea(FX64_ILightSource argISrc, Process CalculationStopper, Inventor.FaceProxy lightFace)
        {
            //Get a sample point
            Inventor.Point SamplePoint = null;

            //Get normal
            Inventor.Vector NormalVector = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);

            //Get the normal at the light-face
            var evalReturn = new Inventor.SolutionNatureEnum[3];
            var ptOnFaceCoords = new double[3];
            var faceParamReturn = new double[1];
            var ReturnParams = new double[2];
            var normalCoordArr = new double[3];

            try
            {
                SamplePoint = lightFace.PointOnFace;

                lightFace.PointOnFace.GetPointData(ref ptOnFaceCoords);

                // get the UV Parameter of the closest point to the vertices, as we need that to get the normal.
                lightFace.Evaluator.GetParamAtPoint(ref ptOnFaceCoords, ref ReturnParams, ref faceParamReturn, ref ReturnParams, ref evalReturn);

                // Get Normal
                lightFace.Evaluator.GetNormal(ref ReturnParams, ref normalCoordArr);

                NormalVector.PutVectorData(ref normalCoordArr);
            }
            catch
            {
                FX64_Utility.Log("Exception in LightSourceCustom > GetRays");
            }

            try
            {
                // CalculateParams picks UV points for the count GetRays stored in numberOfRays,
                // using the distribution method from the general settings, so numberOfRays must be
                // set before PointsOnArea is called.
                CalculateParams(lightFace, this.numberOfRays, FX64_Utility.LambdaSpectApplication.GeneralSettings.Distribution, out double[] TempParams, CalculationStopper);

                if (CalculationStopper != null)
                {
                    try
                    {
                        // After the distribution a reset line is written to the stopper's standard
                        // input, followed by a 50 ms pause; write errors are ignored because the
                        // process may already have ended.
                        CalculationStopper.StandardInput.WriteLine("-1;-1;reset");
                        System.Threading.Thread.Sleep(50);
                    }
                    catch
                    {
                        //Just catch error as process may have already been closed.
                    }
                }

                // Two UV values per point in, three coordinates per point out: 400 parameter
                // values mean 200 points and 600 entries. Both batched evaluations keep point
                // order, so vertices and normals stay aligned.
                this.adVertexCoords = new double[((TempParams.Length / 2) * 3)];
                this.adNormalVectors = new double[((TempParams.Length / 2) * 3)];
                lightFace.Evaluator.GetPointAtParam(ref TempParams, ref this.adVertexCoords);
                lightFace.Evaluator.GetNormal(ref TempParams, ref this.adNormalVectors);
            }
            catch (Exception)
            {
                // On any failure, for example when a cancelled CalculateParams leaves null
                // parameters, the face falls back to one all-zero point and one all-zero normal.
                this.adVertexCoords = new double[3];
                this.adNormalVectors = new double[3];
            }
        }

        private static void ApplyTransformation(ref double[] transformation, ref double[] rayDirection)
        {
            // Multiplies the direction by the matrix's upper-left 3 × 3 block, rows at indices
            // 0–2, 4–6 and 8–10; the translation column is ignored. Since the frame axes sit in
            // the columns, local (x, y, z) maps to x·axis1 + y·axis2 + z·axis3.
            rayDirection = new double[] { transformation[0] * rayDirection[0] + transformation[1] * rayDirection[1] + transformation[2] * rayDirection[2],
                      transformation[4] * rayDirection[0] + transformation[5] * rayDirection[1] + transformation[6] * rayDirection[2],
                      transformation[8] * rayDirection[0] + transformation[9] * rayDirection[1] + transformation[10] * rayDirection[2] };
        }

        /// <summary>
        /// Calculates the transformation matrix from the plane of the light face.
        /// </summary>
        /// <param name="lightFace"></param>
        /// <param name="transformation"></param>
        private static void GetTransformation(Inventor.FaceProxy lightFace, ref double[] transformation)
        {
            // Frame for a planar face: first axis from the plane's root point toward the start
            // vertex of the first edge, second the cross product of that with the plane normal,
            // third the plane normal itself, so a sample's local z points along the face normal.
            var vertexCoordsArr = new double[0];
            var normalCoordArr = new double[0];
            var tmpArr = new double[0];

            //Get Point on Plane
            lightFace.Edges[1].StartVertex.GetPoint(ref vertexCoordsArr);
            (lightFace.Geometry as Inventor.Plane).GetPlaneData(ref tmpArr, ref normalCoordArr);

            var normalDirection = FX64_Math.SetVectorLength(new double[] { vertexCoordsArr[0] - tmpArr[0], vertexCoordsArr[1] - tmpArr[1], vertexCoordsArr[2] - tmpArr[2] }, 1);
            var yAxis = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(normalDirection, normalCoordArr), 1);

            var xAxis = FX64_Math.SetVectorLength(normalCoordArr, 1);
            transformation = new double[] {normalDirection[0], yAxis[0], xAxis[0], tmpArr[0],
                                normalDirection[1], yAxis[1], xAxis[1], tmpArr[0],
                                normalDirection[2], yAxis[2], xAxis[2], tmpArr[0],
                                0, 0, 0, 1};
        }

        /// <summary>
        /// Frame for one vertex of a curved face, built from its normal with a random helper
        /// vector, so the rotation about the normal differs from vertex to vertex.
        /// </summary>
        private static void GetTransformation(ref double[] point, ref double[] normalDirection, ref double[] transformation, ref Random rng)
        {
            //Calculated new Transformation - only once if the face is circular
            randomVector = new double[] { (rng.NextDouble() - 0.5), (rng.NextDouble() - 0.5), (rng.NextDouble() - 0.5) };
            // A helper parallel to the normal would give a zero cross product and no axis, so new
            // vectors are drawn while FX64_Math.VectorParallel reports them parallel.
            while (FX64_Math.VectorParallel(randomVector, normalDirection, 2))
            {
                randomVector = new double[] { (rng.NextDouble() - 0.5), (rng.NextDouble() - 0.5), (rng.NextDouble() - 0.5) };
            }
            // The cross products give an x axis perpendicular to helper and normal, and a y axis
            // perpendicular to x and the normal; with the normalised normal as z the three form a
            // perpendicular unit frame, and the vertex sits in the translation column.
            xAxis = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(randomVector, normalDirection), 1);
            yAxis = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(xAxis, normalDirection), 1);
            zAxis = FX64_Math.SetVectorLength(normalDirection, 1);
            transformation = new double[] {xAxis[0], yAxis[0], zAxis[0], point[0],
                                                  xAxis[1], yAxis[1], zAxis[1], point[1],
                                                  xAxis[2], yAxis[2], zAxis[2], point[2],
                                                  0, 0, 0, 1};
        }

        /// <summary>
        /// Uniform sampling over a cone around +z: cos θ is drawn uniformly between cos_thetaMax
        /// and 1, which spreads directions evenly over the solid angle. randomR 0 gives the cone
        /// rim, 1 the axis; cos_thetaMax 0 covers the whole hemisphere.
        /// </summary>
        internal static void GetVectorIsotropic(ref double cos_thetaMax, ref Random rng, out double[] rayDirection)
        {
            randomR = rng.NextDouble();
            randomPhi = rng.NextDouble() * 2 * Math.PI;
            cth = cos_thetaMax * (1 - randomR) + randomR;
            sth = Math.Sqrt((1 - cth) * (1 + cth));
            cph = Math.Cos(randomPhi);
            sph = Math.Sin(randomPhi);
            rayDirection = new double[] { cph * sth, sph * sth, cth };
        }

        /// <summary>
        /// Two-axis variant: one random number sets both polar cosines, one between cos_theta1Max
        /// and 1 for x, the other between cos_theta2Max and 1 for y, and z is their mean. With 30°
        /// and 10° limits, randomR 0 and φ 0 give (0.5, 0, 0.925), length about 1.052, which
        /// GetRays normalises.
        /// </summary>
        internal static void GetVectorIsotropic2DA(ref double cos_theta1Max, ref double cos_theta2Max, ref Random rng, out double[] rayDirection)
        {
            double cos_theta1Max1 = 1;
            double cos_theta2Max2 = 1;

            randomPhi = rng.NextDouble() * 2 * Math.PI;

            double randomR = rng.NextDouble();
            // 1 is the cosine of 0°, the axis end of the range; cth2 below uses the same randomR,
            // so both polar angles move together.
            double cth = cos_theta1Max * (1 - randomR) + cos_theta1Max1 * randomR;
            double sth = Math.Sqrt((1 - cth) * (1 + cth));

            double cth2 = cos_theta2Max * (1 - randomR) + cos_theta2Max2 * randomR;
            double sth2 = Math.Sqrt((1 - cth2) * (1 + cth2));

            double cph = Math.Cos(randomPhi);
            double sph = Math.Sin(randomPhi);
            rayDirection = new double[] { cph * sth, sph * sth2, (cth + cth2) / 2 };
        }

        /// <summary>
        /// Lambertian sampling of a cone: cth² = 1 − r·sin²θmax, so sin²θ is uniform in [0,
        /// sin²θmax], which weights directions by their cosine to the axis. With θmax 90° and r
        /// 0.75, cth = 0.5, a 60° ray.
        /// </summary>
        internal static void GetVectorLambertian(ref double cos_thetaMax, ref Random rng, out double[] rayDirection)
        {
            randomR = rng.NextDouble();
            randomPhi = rng.NextDouble() * 2 * Math.PI;
            cth = Math.Sqrt(randomR * (cos_thetaMax + 1) * (cos_thetaMax - 1) + 1);
            sth = Math.Sqrt((1 - cth) * (1 + cth));
            cph = Math.Cos(randomPhi);
            sph = Math.Sin(randomPhi);
            rayDirection = new double[] { cph * sth, sph * sth, cth };
        }

        /// <summary>
        /// Two-axis Lambertian: the same cosine-weighted formula per axis with one shared random
        /// number, x spread by the first limit, y by the second, z the mean of both cosines;
        /// GetRays normalises the result.
        /// </summary>
        internal static void GetVectorLambertian2DA(ref double cos_theta1Max, ref double cos_theta2Max, ref Random rng, out double[] rayDirection)
        {
            double cos_theta1Max1 = 1;
            double cos_theta2Max2 = 1;

            randomPhi = rng.NextDouble() * 2 * Math.PI;

            double randomR = rng.NextDouble();
            double cth = Math.Sqrt(randomR * (cos_theta1Max + cos_theta1Max1) * (cos_theta1Max - cos_theta1Max1) + cos_theta1Max1 * cos_theta1Max1);
            double sth = Math.Sqrt((1 - cth) * (1 + cth));

            double cth2 = Math.Sqrt(randomR * (cos_theta2Max + cos_theta2Max2) * (cos_theta2Max - cos_theta2Max2) + cos_theta2Max2 * cos_theta2Max2);
            double sth2 = Math.Sqrt((1 - cth2) * (1 + cth2));

            double cph = Math.Cos(randomPhi);
            double sph = Math.Sin(randomPhi);
            rayDirection = new double[] { cph * sth, sph * sth2, (cth + cth2) / 2 };
        }

        /// <summary>
        /// Laser profile: the inputs are cosines of the deviation angles, so FWHM1 and FWHM2
        /// recover those angles in degrees. Directions are drawn as in GetVectorIsotropic inside a
        /// cone of half-angle FWHM1, capped at 90°, each gets a Gaussian weight for its angle from
        /// the axis, and y is stretched by FWHM2 / FWHM1 for the second axis.
        /// </summary>
        internal static void GetVectorGaussian2DA(ref double cos_theta1Max, ref double cos_theta2Max, ref Random rng, out double[] rayDirection, out double intensity)
        {
            //Convert the cosines to FWHM angles in degrees
            double FWHM1 = Math.Acos(cos_theta1Max) * 180 / Math.PI;
            double FWHM2 = Math.Acos(cos_theta2Max) * 180 / Math.PI;

            // Calculate max angle
            double maxangle = FWHM1 / 180 * Math.PI;

            // Check that we are inside [0, PI/2]
            maxangle = maxangle > Math.PI / 2 ? Math.PI / 2 : maxangle;

            // Get cosine
            double cos_theta1Max1 = Math.Cos(maxangle);

            randomR = rng.NextDouble();
            randomPhi = rng.NextDouble() * 2 * Math.PI;
            // cth uniform between the cosine of the capped cone angle and 1; the static scratch
            // fields are overwritten here.
            cth = cos_theta1Max1 * (1 - randomR) + randomR;
            sth = Math.Sqrt((1 - cth) * (1 + cth));
            cph = Math.Cos(randomPhi);
            sph = Math.Sin(randomPhi);
            rayDirection = new double[] { cph * sth, sph * sth, cth };

            // Get the angle of this conic section ray
            double angle = Math.Atan(Math.Sqrt(rayDirection[0] * rayDirection[0] + rayDirection[1] * rayDirection[1]) / rayDirection[2]);

            // convert radiant to degrees
            var degreeAngle = angle * 180 / Math.PI;

            // set the intensity of this ray
            intensity = GetFxGaussian(degreeAngle, FWHM1);

            // Example: FWHM1 20° and FWHM2 10° give ratio 0.5, halving the y spread; the vector is
            // then no longer unit length and GetRays normalises it. The weight was computed before
            // this stretch.
            var ratio = FWHM2 / FWHM1;

            rayDirection[1] *= ratio;
        }

        /// <summary>
        /// Gaussian of the angle x in degrees for a given full width at half maximum; 2.354820045
        /// is 2·√(2 ln 2), the factor between FWHM and standard deviation. FWHM 20° gives std ≈
        /// 8.49, and x = 10° gives exp(−0.693) = 0.5 of the peak.
        /// </summary>
        private static double GetFxGaussian(double x, double fwhm)
        {
            const double FWHM2STD = 2.354820045;
            var std = fwhm / FWHM2STD;
            // With left-to-right evaluation this is √(2π) / std. Any constant factor cancels in
            // GetRays, which rescales the laser weights to sum to the beam intensity.
            var pre = 1 / std * Math.Sqrt(2 * Math.PI);
            return pre * Math.Exp(-(x * x) / (2 * std * std));
        }

        /// <summary>
        /// Instance state of CreateRandomRay; rng is created on first use and reused afterwards.
        /// </summary>
        internal Random rng = null;
        private double x = 0;
        private double y = 0;
        private double modifier = 0;
        private double[] result = new double[3];

        /// <summary>
        /// Random point in a disc of the given radius around centerpoint, spanned by xVector and
        /// yVector rescaled to x and y. Magnitudes are drawn in [0, radius), a quadrant is chosen,
        /// and points outside the circle are rejected and drawn again.
        /// </summary>
        private double[] CreateRandomRay(double[] centerpoint, double radius, double[] xVector, double[] yVector)
        {
            if (rng == null)
            {
                rng = new Random();
            }
            // x and y start as magnitudes in [0, radius); their signs are set next.
            x = rng.NextDouble() * radius;
            y = rng.NextDouble() * radius;
            modifier = rng.NextDouble();

            // Four equal quarters of modifier pick the signs: (−,−), (−,+), (+,−), and (+,+) above
            // 0.75.
            if (modifier <= 0.25)
            {
                x *= -1;
                y *= -1;
            }
            else if (modifier > 0.25 && modifier <= 0.5)
            {
                x *= -1;
            }
            else if (modifier > 0.5 && modifier <= 0.75)
            {
                y *= -1;
            }

            // Only points strictly inside the circle are kept; about π/4 of draws pass, so few
            // retries are expected.
            if (FX64_Math.PointDistance(new double[] { 0, 0, 0 }, new double[] { x, y, 0 }) < radius)
            {
                result = new double[3];
                result = FX64_Math.TranslatePoint(centerpoint, FX64_Math.SetVectorLength(xVector, x));
                result = FX64_Math.TranslatePoint(result, FX64_Math.SetVectorLength(yVector, y));
                return result;
            }
            else
            {
                // Rejection retries by recursion; radius must be positive, because with 0 no draw
                // is ever strictly inside and the recursion does not end.
                return CreateRandomRay(centerpoint, radius, xVector, yVector);
            }
        }

        /// <summary>
        /// Finds three points on a circular lens face of another occurrence: the two where a plane
        /// through the first two vertices and the normal cuts the face's first edge circle, and the
        /// face point closest to the matching location point. Fewer than two vertices give null; if
        /// no entity fits, the array comes back with empty slots.
        /// </summary>
        private static Inventor.Point[] GetLensExtremes(ref Inventor.ObjectsEnumerator entities, ref Inventor.ObjectsEnumerator locationpoints, Inventor.ComponentOccurrence componentOccurrence, double[] VertexCoords, double[] normal, double percentage)
        {
            Inventor.FaceProxy face = null;
            Inventor.ObjectsEnumerator intersectResult = null;

            // Create Retval
            var retVal = new Inventor.Point[3];

            // Return null if we don't have enough data
            if (VertexCoords.Length < 6) retVal = null;
            else
            {
                // Generate a point out of two points and normal
                var moved = FX64_Math.TranslatePoint(new double[] { VertexCoords[0], VertexCoords[1], VertexCoords[2] }, normal);
                // The third point is the first vertex moved by the normal, so the plane contains
                // the line between the first two vertices and the normal direction.
                Inventor.Plane plane = FX64_Utility.InvApp.TransientGeometry.CreatePlaneByThreePoints(FX64_Utility.InvApp.TransientGeometry.CreatePoint(VertexCoords[0], VertexCoords[1], VertexCoords[2]), FX64_Utility.InvApp.TransientGeometry.CreatePoint(VertexCoords[3], VertexCoords[4], VertexCoords[5]), FX64_Utility.InvApp.TransientGeometry.CreatePoint(moved[0], moved[1], moved[2]));

                // Get Points on Lens
                for (int i = 1; i <= entities.Count; i++)
                {
                    // entities and locationpoints are paired by the same 1-based index i.
                    face = entities[i] as Inventor.FaceProxy;

                    // Skip when not a face
                    if (face != null)
                    {
                        // Skip when in same part
                        if (face.ContainingOccurrence != componentOccurrence)
                        {
                            // only take circles
                            if (face.Edges[1].GeometryType == Inventor.CurveTypeEnum.kCircleCurve)
                            {
                                // Zero tolerance; intersectResult is 1-based, and its first two
                                // entries become the outer points retVal[0] and retVal[2].
                                intersectResult = plane.IntersectWithCurve(face.Edges[1].Geometry as Inventor.Circle, 0.0);

                                // Return this intersected point
                                retVal[0] = intersectResult[1] as Inventor.Point;

                                // Return this intersected point
                                retVal[2] = intersectResult[2] as Inventor.Point;

                                // Return the most closest point to the lightsource
                                retVal[1] = face.GetClosestPointTo(locationpoints[i] as Inventor.Point);

                                // Scale Vectors using start and center point
                                var toCoords = new double[3];
                                var fromCoords = new double[3];
                                var scaledCoords = new double[3];

                                retVal[0].GetPointData(ref toCoords);
                                retVal[1].GetPointData(ref fromCoords);
                                retVal[2].GetPointData(ref scaledCoords);

                                // The outer points are pulled toward retVal[1] only for
                                // percentages below 100.
                                if (percentage < 100)
                                {
                                    // percent equals percentage / 100: at 80 both outer points
                                    // move to 0.8 of their distance from retVal[1], so a point 10
                                    // away ends up 8 away.
                                    var percent = 1 - ((100 - percentage) / 100);

                                    toCoords = FX64_Math.TranslatePoint(fromCoords, FX64_Math.SetVectorLength(FX64_Math.VectorTo(fromCoords, toCoords), FX64_Math.PointDistance(toCoords, fromCoords) * percent));
                                    scaledCoords = FX64_Math.TranslatePoint(fromCoords, FX64_Math.SetVectorLength(FX64_Math.VectorTo(fromCoords, scaledCoords), FX64_Math.PointDistance(scaledCoords, fromCoords) * percent));

                                    //Re-Save data to points
                                    retVal[0].PutPointData(ref toCoords);
                                    retVal[2].PutPointData(ref scaledCoords);
                                }

                                // Only the first matching face is used.
                                break;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Fills resultPoints with numberOfRays evenly spread points on the segment from
        /// EdgePointCoords through CenterPointCoords to the mirror of EdgePointCoords, symmetric
        /// about the centre. The array is resized to numberOfRays × 3; for 0 it is empty and
        /// nothing is written.
        /// </summary>
        private static void DistributePointsOnLine(long numberOfRays, double[] EdgePointCoords, double[] CenterPointCoords, ref double[] resultPoints)
        {
            //Resize
            System.Array.Resize(ref resultPoints, (int)numberOfRays * 3);

            // One ray sits at the centre; two rays sit at both ends.
            if (numberOfRays == 1)
            {
                //Just use the center point if there is only one ray.
                CenterPointCoords.CopyTo(resultPoints, 0);
            }
            else if (numberOfRays == 2)
            {
                EdgePointCoords.CopyTo(resultPoints, 0);
                MirrorPoint(EdgePointCoords, CenterPointCoords).CopyTo(resultPoints, 3);
            }
            else
            {
                // Odd counts: the ends and the centre are placed, then step = half-length / ((n −
                // 1) / 2) fills the inner points pairwise, one from the start and its mirror from
                // the end. For n = 5 the step is half the half-length and the points are start,
                // start + step, centre, and the two mirrors.
                if (numberOfRays >= 3 && numberOfRays % 2 == 1)
                {
                    //Add central and first and last point
                    EdgePointCoords.CopyTo(resultPoints, 0);
                    // The centre goes to the middle slot (n − 1) / 2 and the mirrored edge point
                    // to the last slot.
                    CenterPointCoords.CopyTo(resultPoints, (numberOfRays - 1) / 2 * 3);
                    MirrorPoint(EdgePointCoords, CenterPointCoords).CopyTo(resultPoints, (numberOfRays - 1) * 3);

                    //Get vector from start to center
                    var XDirection = FX64_Math.SetVectorLength(FX64_Math.VectorTo(EdgePointCoords, CenterPointCoords), FX64_Math.PointDistance(EdgePointCoords, CenterPointCoords) / ((numberOfRays - 3) / 2 + 1));

                    //Calculate points
                    var temp_PointCoords = EdgePointCoords;
                    for (int i = 1; i < (numberOfRays - 1) / 2; i++)
                    {
                        temp_PointCoords = FX64_Math.TranslatePoint(temp_PointCoords, XDirection);
                        temp_PointCoords.CopyTo(resultPoints, i * 3);
                        MirrorPoint(temp_PointCoords, CenterPointCoords).CopyTo(resultPoints, (numberOfRays - 1 - i) * 3);
                    }
                }
                else if (numberOfRays >= 4 && numberOfRays % 2 == 0)
                {
                    //Add first and last point
                    EdgePointCoords.CopyTo(resultPoints, 0);

                    var TempVertex = MirrorPoint(EdgePointCoords, CenterPointCoords);
                    TempVertex.CopyTo(resultPoints, (numberOfRays - 1) * 3);

                    //Get vector from start to center
                    var XDirection = FX64_Math.SetVectorLength(FX64_Math.VectorTo(EdgePointCoords, TempVertex), FX64_Math.PointDistance(EdgePointCoords, TempVertex) / (numberOfRays - 1));

                    //Calculate points - one ray will lie in the center
                    var temp_PointCoords = EdgePointCoords;
                    // Even counts: step = full length / (n − 1), and points 1 to n − 2 are placed
                    // walking from the start; n = 4 on a length of 3 gives points at 0, 1, 2 and
                    // 3, so none sits exactly at the centre.
                    for (int i = 1; i < numberOfRays - 1; i++)
                    {
                        temp_PointCoords = FX64_Math.TranslatePoint(temp_PointCoords, XDirection);
                        temp_PointCoords.CopyTo(resultPoints, i * 3);
                    }
                }
            }
        }

        /// <summary>
        /// Moves point twice its distance to center along the line between them, giving its
        /// reflection through center, 2·center − point, when VectorTo points from its first
        /// argument to its second.
        /// </summary>
        private static double[] MirrorPoint(double[] point, double[] center)
        {
            return FX64_Math.TranslatePoint(point, FX64_Math.SetVectorLength(FX64_Math.VectorTo(point, center), FX64_Math.PointDistance(point, center) * 2));
        }

        /// <summary>
        /// U and V directions of the face in 3D: the differences between the surface points at (min
        /// U, 0) and (max U, 0), and at (0, min V) and (0, max V); their lengths follow the
        /// parameter range and GetVectorRectangle rescales them.
        /// </summary>
        private static void CalculateXYDirections(out double[] VectorX, out double[] VectorY, Inventor.FaceProxy lightFace)
        {
            var TempVertexCoords = new double[4 * 3];
            var TempParams = new double[] { lightFace.Evaluator.ParamRangeRect.MinPoint.X, 0, lightFace.Evaluator.ParamRangeRect.MaxPoint.X, 0, 0,
                                                lightFace.Evaluator.ParamRangeRect.MinPoint.Y, 0, lightFace.Evaluator.ParamRangeRect.MaxPoint.Y};

            //get x,y,z
            lightFace.Evaluator.GetPointAtParam(ref TempParams, ref TempVertexCoords);
            // TempVertexCoords holds four points: indices 0–2 and 3–5 for the U pair, 6–8 and 9–11
            // for the V pair.
            VectorX = new double[] { TempVertexCoords[3] - TempVertexCoords[0], TempVertexCoords[4] - TempVertexCoords[1], TempVertexCoords[5] - TempVertexCoords[2] };
            VectorY = new double[] { TempVertexCoords[9] - TempVertexCoords[6], TempVertexCoords[10] - TempVertexCoords[7], TempVertexCoords[11] - TempVertexCoords[8] };
        }

        [Obsolete]
        private static long GetNumberOfFacePoints(List<Inventor.FaceProxy> argLightFaces, Inventor.FaceProxy lightFace, long numberOfRays)
        {
            // Share of numberOfRays proportional to this face's area among all faces: 1000 rays
            // and a face of area 2 out of 8 give 250.
            double PercentageOfTotalArea = ((double)numberOfRays) * lightFace.Evaluator.Area / argLightFaces.Sum(face => face.Evaluator.Area);

            return Convert.ToInt64(PercentageOfTotalArea);
        }

        /// <summary>
        /// Scratch fields of CalculateParams; being static, concurrent calls, even on different
        /// faces, overwrite each other's grid state.
        /// </summary>
        private static double distance = 0;
        private static double HorizontalCount = 0;
        private static double VerticalCount = 0;
        private static long hCount = 0;
        private static long vCount = 0;
        private static double hRatio = 0;
        private static double vRatio = 0;
        private static double xStart = 0;
        private static double yStart = 0;
        private static double[] FoundList = null;
        private static double[] testParam = null;
        private static long counter = 0;
        private static double newNumberOfPoints = 0;

        /// <summary>
        /// A methode to subdevide a face into points by using the UV Parameters.
        /// </summary>
        /// <param name="lightFace"></param>
        /// <param name="numberOfPoints"></param>
        /// <returns></returns>
        public static bool CalculateParams(Inventor.FaceProxy lightFace, long numberOfPoints, FX64_Beam.PointDistributionEnum distributionMethod, out double[] returnParams, Process CalculationStopper = null)
        {
            //Declare some variables in advance
            bool IsRectangular = false;
            // Produces UV parameter pairs (u0, v0, u1, v1, …) for points on a face by grid,
            // jittered grid or uniform random sampling. Simple shapes get fast inside tests:
            // rectangular faces accept every grid point, circles and ellipses are tested in UV,
            // and other faces ask Inventor per point. It returns false when cancelled or for an
            // unknown method.
            bool IsCircular = false;
            bool IsEllipse = false;
            double[] circleCenter2D = new double[2];
            double circleRadiusX = 0;
            double[] ellipseCenter2D = new double[2];
            double ellipseRadiusX = 0;
            double ellipseRadiusY = 0;
            double ellipseRotation = 0;

            //Check wheter face with structure is rectangular. If yes, ignore point cancellation.
            //Cancel Point if it isn't within a rectangular or cirucluar face. 
            IsRectangular = CheckForRectangular(lightFace);

            // Shape tests run in order and stop at the first match, so at most one of the three
            // flags ends up true.
            if (!IsRectangular)
            {
                IsCircular = CheckForCircle(lightFace, ref circleCenter2D, ref circleRadiusX);
            }

            // Ellipse detection runs only for faces that are neither rectangular nor circular.
            if (!IsRectangular && !IsCircular)
            {
                IsEllipse = CheckForEllipse(lightFace, ref ellipseCenter2D, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation);
            }

            returnParams = new double[0];

            // Only a stopper passed in by the caller has a standard input to write to.
            bool stopperInputAvailable = CalculationStopper != null;

            //Get CalculationStopper if none is given
            if (CalculationStopper == null) CalculationStopper = Process.GetProcesses().FirstOrDefault(p => p.ProcessName == "CalculationStopper");

            // A stopper found by name is polled for exit but never written to, because
            // stopperInputAvailable was fixed before the lookup.
            Inventor.Box2d TempP = lightFace.Evaluator.ParamRangeRect;

            // return the centered point of the face if their is just one ray
            if (numberOfPoints == 1)
            {
                returnParams = new double[] { (TempP.MaxPoint.X + TempP.MinPoint.X) / 2, (TempP.MaxPoint.Y + TempP.MinPoint.Y) / 2 };
            }

            // get dimensions of the face...
            var x_value_range = TempP.MaxPoint.X - TempP.MinPoint.X;
            var y_value_range = TempP.MaxPoint.Y - TempP.MinPoint.Y;

            // numberOfPoints_ keeps the requested count for the accuracy check, while
            // numberOfPoints is adjusted between tries.
            var numberOfPoints_ = numberOfPoints;

            if (distributionMethod == FX64_Beam.PointDistributionEnum.GridDistribution || distributionMethod == FX64_Beam.PointDistributionEnum.GridRandomDistribution)
            {

                // iterate until your point number fits the range sufficently
                var AccuracyReached = false;
                var TryCount = 1;
                long NumberOfFoundValues = 0;
                // Up to three tries; each lays a grid, counts points inside the face and accepts
                // the result within ±10 % of the request. After the third try the last grid is
                // kept even when it lies outside that band.
                while (!AccuracyReached && (TryCount <= 3))
                {
                    // Set the number of points to the correct number on the first try.
                    if (TryCount == 1)
                    {
                        // A circle fills π/4 of its bounding square, so the first try asks for 4/π
                        // more points: 1000 become 1273. The ellipse factor 4ab / (πab) reduces to
                        // the same 4/π.
                        if (IsCircular) numberOfPoints = Convert.ToInt64(numberOfPoints * (4 / Math.PI));
                        else if (IsEllipse) numberOfPoints = Convert.ToInt64(numberOfPoints * ((ellipseRadiusX * 2 * ellipseRadiusY * 2) / (ellipseRadiusX * ellipseRadiusY * Math.PI)));
                    }

                    //Check whether the function has been cancelled by a superordinate process and cancel the calculation anyway
                    if (CalculationStopper != null && CalculationStopper.HasExited)
                    {

                        // A stopper that has exited leaves returnParams null and returns false;
                        // PointsOnArea then falls back to its single zero point.
                        returnParams = null;
                        return false;
                    }

                    // get the average distances between the points
                    distance = Math.Sqrt(x_value_range * y_value_range) / (Math.Sqrt(Convert.ToDouble(numberOfPoints)) + 1);

                    // get the number of points in the x and y directions respectivley
                    HorizontalCount = x_value_range / distance;
                    VerticalCount = y_value_range / distance;

                    // round the number up to get the collumns and rows
                    hCount = Convert.ToInt64(HorizontalCount);
                    // Example: UV range 4 × 4 and 100 points: distance = √16 / (√100 + 1) = 4/11,
                    // so both counts are 11. The loops run from 1 to 10, leaving out the boundary
                    // rows, and 10 × 10 = 100 points result, inside the band.
                    vCount = Convert.ToInt64(VerticalCount);
                    hRatio = hCount / x_value_range;
                    vRatio = vCount / y_value_range;

                    // TempP.MinPoint over the 2D Face
                    xStart = TempP.MinPoint.X;
                    yStart = TempP.MinPoint.Y;

                    // test if the point lies within the face... a complete list created here
                    FoundList = new double[hCount * vCount * 2];

                    testParam = new double[2];

                    // Each try announces its target count to the stopper as "total;done;label",
                    // only when the caller passed the stopper in.
                    if (CalculationStopper != null && stopperInputAvailable) CalculationStopper.StandardInput.WriteLine($"{numberOfPoints};0;Create Rays");

                    counter = 0;

                    // Grid points sit at xStart + s × (range / hCount), so the spacing is range /
                    // hCount in each direction.
                    for (var s = 1; s < hCount; s++)
                    {
                        for (var t = 1; t < vCount; t++)
                        {
                            // increment the x-coordinate
                            testParam[0] = xStart + s / hRatio;

                            // increment the y-coordinate
                            testParam[1] = yStart + t / vRatio;

                            // THIS IS THE DIFFERENT FUNCTION - NO INVENTOR API CALL IS MADE - BACKGROUND: UV parameters are used to determine whether the every point lies within the surface 
                            // If the face is a circular circle or an ellipse - point cancellation is made sooner - and the WithinCircle or WithinEllipse method runs.
                            if (IsCircular)
                            {
                                // Circle and ellipse tests are pure UV arithmetic; only general
                                // shapes ask Inventor's get_IsParamOnFace for each point.
                                if (WithinCircle(ref circleCenter2D, ref circleRadiusX, ref testParam))
                                {
                                    FoundList[counter] = testParam[0];
                                    counter++;
                                    FoundList[counter] = testParam[1];
                                    counter++;
                                }
                            }
                            else if (IsEllipse)
                            {
                                if (WithinEllipse(ref testParam, ref ellipseCenter2D, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation))
                                {
                                    FoundList[counter] = testParam[0];
                                    counter++;
                                    FoundList[counter] = testParam[1];
                                    counter++;
                                }
                            }
                            // Here the rectangular or general Inventor.Face Evaluator-Method is called - which takes a lot of time and also gives false readings sometimes at the edges.
                            else if (IsRectangular || lightFace.Evaluator.get_IsParamOnFace(ref testParam))
                            {
                                FoundList[counter] = testParam[0];
                                counter++;
                                FoundList[counter] = testParam[1];
                                counter++;
                            }

                            // Calculate using process
                            if (counter > 0 && ((IsRectangular || IsCircular) && counter % 2000000 == 0 || (!IsRectangular && !IsCircular) && counter % 20000 == 0))
                            {
                                // Progress goes out every 1,000,000 points (2,000,000 stored
                                // values) for rectangles and circles and every 10,000 points
                                // otherwise; after a 50 ms pause an exited stopper aborts with
                                // false.
                                if (CalculationStopper != null)
                                {
                                    NumberOfFoundValues = counter / 2;
                                    if (stopperInputAvailable) CalculationStopper.StandardInput.WriteLine($"{numberOfPoints};{NumberOfFoundValues};Create Rays");
                                    System.Threading.Thread.Sleep(50);
                                    if (CalculationStopper.HasExited) return false;
                                }
                            }
                        }
                    }

                    // convert the list to a format
                    returnParams = new double[counter];
                    // Only the filled prefix of FoundList is copied; its capacity hCount × vCount
                    // × 2 exceeds the interior grid of (hCount − 1)(vCount − 1) points.
                    for (var s = 0; s < counter; s++)
                    {
                        returnParams[s] = FoundList[s];
                    }
                    FoundList = null;

                    // The found count must lie strictly between 0.9 and 1.1 times the originally
                    // requested number.
                    if (Convert.ToDouble(returnParams.Length) / 2 < Convert.ToDouble(numberOfPoints_) * 1.1
                        && Convert.ToDouble(returnParams.Length) / 2 > Convert.ToDouble(numberOfPoints_) * 0.9)
                    {
                        AccuracyReached = true;
                    }
                    else
                    {
                        AccuracyReached = false;
                        // Otherwise the next try scales its target by requested / found: 1000
                        // requested and 800 found with a target of 1000 gives 1250.
                        newNumberOfPoints = Convert.ToDouble(numberOfPoints_) / (Convert.ToDouble(returnParams.Length) / 2) * Convert.ToDouble(numberOfPoints);
                        numberOfPoints = Convert.ToInt64(newNumberOfPoints);
                    }

                    TryCount++;
                }

                // The plain grid ends here; the randomized grid continues from the same points.
                if (distributionMethod == FX64_Beam.PointDistributionEnum.GridDistribution) return true;

                //Randomized grid
                var rng = new Random();
                // The jitter uses distance from the last grid try, still held in the static field.
                testParam = new double[2];

                // Each grid point is shifted by up to half the grid spacing in U and V; if the
                // shifted point falls outside the face, i -= 2 repeats the same point with a new
                // shift.
                for (int i = 0; i < returnParams.Length; i += 2)
                {
                    testParam[0] = returnParams[i] + (rng.NextDouble() - 0.5) * distance;
                    testParam[1] = returnParams[i + 1] + (rng.NextDouble() - 0.5) * distance;

                    if (IsCircular)
                    {
                        if (WithinCircle(ref circleCenter2D, ref circleRadiusX, ref testParam))
                        {
                            returnParams[i] = testParam[0];
                            returnParams[i + 1] = testParam[1];
                        }
                        else
                        {
                            i -= 2;
                        }
                    }
                    else if (IsEllipse)
                    {
                        if (WithinEllipse(ref testParam, ref ellipseCenter2D, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation))
                        {
                            returnParams[i] = testParam[0];
                            returnParams[i + 1] = testParam[1];
                        }
                        else
                        {
                            i -= 2;
                        }
                    }
                    else if (IsRectangular || lightFace.Evaluator.get_IsParamOnFace(ref testParam))
                    {
                        returnParams[i] = testParam[0];
                        returnParams[i + 1] = testParam[1];
                    }
                    else
                    {
                        i -= 2;
                    }

                    if (i > 0 && ((IsRectangular || IsCircular) && i % 2000000 == 0 || (!IsRectangular && !IsCircular) && i % 20000 == 0))
                    {
                        if (CalculationStopper != null)
                        {
                            if (stopperInputAvailable) CalculationStopper.StandardInput.WriteLine($"{returnParams.Length};{i};Randomize Rays");
                            System.Threading.Thread.Sleep(50);
                            if (CalculationStopper.HasExited) return false;
                        }
                    }
                }

                return true;
            }
            else if (distributionMethod == FX64_Beam.PointDistributionEnum.RandomDistribution)
            {
                // Uniform random points in the UV bounding box; rejected points are redrawn
                // through i--, so exactly numberOfPoints pairs are returned, and on a circle about
                // 21 % of draws are rejected.
                xStart = TempP.MinPoint.X;
                yStart = TempP.MinPoint.Y;

                returnParams = new double[numberOfPoints * 2];
                testParam = new double[2];
                var rng = new Random();

                for (int i = 0; i < numberOfPoints; i++)
                {
                    testParam[0] = xStart + x_value_range * (rng.NextDouble());
                    testParam[1] = yStart + y_value_range * (rng.NextDouble());

                    if (IsCircular)
                    {
                        if (WithinCircle(ref circleCenter2D, ref circleRadiusX, ref testParam))
                        {
                            returnParams[i * 2] = testParam[0];
                            returnParams[i * 2 + 1] = testParam[1];
                        }
                        else
                        {
                            i--;
                        }
                    }
                    else if (IsEllipse)
                    {
                        if (WithinEllipse(ref testParam, ref ellipseCenter2D, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation))
                        {
                            returnParams[i * 2] = testParam[0];
                            returnParams[i * 2 + 1] = testParam[1];
                        }
                        else
                        {
                            i--;
                        }
                    }
                    else if (IsRectangular || lightFace.Evaluator.get_IsParamOnFace(ref testParam))
                    {
                        returnParams[i * 2] = testParam[0];
                        returnParams[i * 2 + 1] = testParam[1];
                    }
                    else
                    {
                        i--;
                    }

                    if (i > 0 && ((IsRectangular || IsCircular) && i % 1000000 == 0 || (!IsRectangular && !IsCircular) && i % 10000 == 0))
                    {
                        if (CalculationStopper != null)
                        {
                            if (stopperInputAvailable) CalculationStopper.StandardInput.WriteLine($"{numberOfPoints};{i};Create Random Rays");
                            System.Threading.Thread.Sleep(50);
                            if (CalculationStopper.HasExited) return false;
                        }
                    }
                }

                return true;
            }

            // Any other distribution method yields false with an empty parameter array.
            return false;
        }

        /// <summary>
        /// Detects a planar face bounded by one full ellipse and returns its centre, radii and
        /// rotation in the plane's UV coordinates, the coordinates the grid tests use.
        /// </summary>
        internal static bool CheckForEllipse(Inventor.FaceProxy lightFace, ref double[] ellipseCenter2D, ref double ellipseRadiusX, ref double ellipseRadiusY, ref double ellipseRotation)
        {
            //Check for plane geometry (circle only has 1 arclength) the only situation where an ellipse with one edge can be generated
            if (!(lightFace.Geometry is Inventor.Plane) || lightFace.Edges.Count != 1 || !(lightFace.Edges[1].Geometry is Inventor.EllipseFull)) return false;

            //Convert general geometry to ellipse type
            var PlaneGeom = lightFace.Geometry as Inventor.Plane;
            var ElliGeom = lightFace.Edges[1].Geometry as Inventor.EllipseFull;

            //Calculate center, top and bottom in 3D for comparable 2D parameters
            var C = new double[3];
            ElliGeom.Center.GetPointData(ref C);
            var C_major = new double[3];
            ElliGeom.MajorAxisVector.GetVectorData(ref C_major);
            var C_major_shift = new double[3];
            C_major_shift = FX64_Math.TranslatePoint(C, C_major);

            var X3D = new double[6];
            X3D[0] = C[0];
            X3D[1] = C[1];
            X3D[2] = C[2];
            X3D[3] = C_major_shift[0];
            X3D[4] = C_major_shift[1];
            X3D[5] = C_major_shift[2];

            var outParams = new double[0];
            var outPoint = new double[0];
            var parReturn2D = new double[0];
            var solNatures = new Inventor.SolutionNatureEnum[0];

            //Transform 3D Coordinates to 2D
            PlaneGeom.Evaluator.GetParamAtPoint(ref X3D, ref outParams, ref outPoint, ref parReturn2D, ref solNatures);

            // parReturn2D holds (u, v) of the centre followed by (u, v) of the centre shifted by
            // the major-axis vector; their difference is that axis in UV.
            var distance = new double[] { parReturn2D[0] - parReturn2D[2], parReturn2D[1] - parReturn2D[3] };

            // ellipseRadiusX is the UV length of the major-axis vector.
            ellipseRadiusX = Math.Sqrt(distance[0] * distance[0] + distance[1] * distance[1]);

            // The second radius follows from Inventor's minor-to-major ratio: ratio 0.5 and 4 give
            // 2.
            ellipseRadiusY = ElliGeom.MinorMajorRatio * ellipseRadiusX;

            ellipseCenter2D = new double[] { parReturn2D[0], parReturn2D[1] };

            var scalevec = new double[] { 1, 0, 0 };
            var dotvec = new double[] { distance[0], distance[1], 0 };

            // Rotation is the angle from the U axis to the major axis in UV, as computed by
            // FX64_Math.AngleTo.
            ellipseRotation = FX64_Math.AngleTo(scalevec, dotvec);

            return true;
        }

        /// <summary>
        /// Same test as the first line of CheckForEllipse, without computing the ellipse data.
        /// </summary>
        internal static bool IsEllipse(Inventor.FaceProxy lightFace)
        {
             return lightFace.Geometry is Inventor.Plane && lightFace.Edges.Count == 1 && lightFace.Edges[1].Geometry is Inventor.EllipseFull;
        }

        internal static bool IsCircle(Inventor.FaceProxy lightFace)
        {
            return lightFace.Geometry is Inventor.Plane && lightFace.Edges.Count == 1 && lightFace.Edges[1].Geometry is Inventor.Circle;
        }

        /// <summary>
        /// Rotates the test point by −ellipseRotation about the centre into the ellipse's own axes
        /// and applies the standard inequality; the boundary counts as inside. Centre (0, 0), radii
        /// 2 and 1, point (1, 0.5): 0.25 + 0.25 = 0.5 ≤ 1, so inside.
        /// </summary>
        private static bool WithinEllipse(ref double[] TestPoint, ref double[] ellipseCenter2D, ref double ellipseRadiusX, ref double ellipseRadiusY, ref double ellipseRotation)
        {
            //Rotate the point around the center
            var TestPointRot = new double[] { TestPoint[0], TestPoint[1] };

            // A zero rotation skips the trigonometry and tests the point as given.
            if (ellipseRotation != 0)
            {
                TestPointRot[0] = ellipseCenter2D[0] + (TestPoint[0] - ellipseCenter2D[0]) * Math.Cos(-ellipseRotation) - (TestPoint[1] - ellipseCenter2D[1]) * Math.Sin(-ellipseRotation);
                TestPointRot[1] = ellipseCenter2D[1] + (TestPoint[0] - ellipseCenter2D[0]) * Math.Sin(-ellipseRotation) + (TestPoint[1] - ellipseCenter2D[1]) * Math.Cos(-ellipseRotation);
            }

            return Math.Pow((TestPointRot[0] - ellipseCenter2D[0]), 2) / (Math.Pow(ellipseRadiusX, 2)) + Math.Pow((TestPointRot[1] - ellipseCenter2D[1]), 2) / (Math.Pow(ellipseRadiusY, 2)) <= 1;
        }

        /// <summary>
        /// Euclidean UV distance to the centre; points exactly on the radius count as outside.
        /// </summary>
        private static bool WithinCircle(ref double[] circleCenter2D, ref double circleRadius2D, ref double[] TestPoint)
        {
            return Math.Sqrt((circleCenter2D[0] - TestPoint[0]) * (circleCenter2D[0] - TestPoint[0]) + (circleCenter2D[1] - TestPoint[1]) * (circleCenter2D[1] - TestPoint[1])) < circleRadius2D;
        }

        /// <summary>
        /// Detects a planar face bounded by one circle and returns its centre and radius in plane
        /// UV; a point on the edge and the centre are mapped together, and their UV distance is the
        /// radius.
        /// </summary>
        internal static bool CheckForCircle(Inventor.FaceProxy lightFace, ref double[] circleCenter2D, ref double circleRadius2D)
        {
            if (lightFace.Geometry is Inventor.Plane && lightFace.Edges.Count == 1 && lightFace.Edges[1].Geometry is Inventor.Circle)
            {
                //Convert general geometry to circle type
                var PlaneGeom = lightFace.Geometry as Inventor.Plane;
                var CircGeom = lightFace.Edges[1].Geometry as Inventor.Circle;

                //Calculate 3D Positions of Point and center, so that the resulting parameter 2D vector will have the correct dimensions.
                var C_Pt3D = new double[6];
                var C_PtTemp = new double[3];
                // Any point on the circle serves, since every one of them lies one radius from the
                // centre.
                lightFace.Edges[1].PointOnEdge.GetPointData(ref C_PtTemp);
                C_Pt3D[0] = C_PtTemp[0];
                C_Pt3D[1] = C_PtTemp[1];
                C_Pt3D[2] = C_PtTemp[2];
                CircGeom.Center.GetPointData(ref C_PtTemp);
                C_Pt3D[3] = C_PtTemp[0];
                C_Pt3D[4] = C_PtTemp[1];
                C_Pt3D[5] = C_PtTemp[2];

                var outParams = new double[0];
                var outPoint = new double[0];
                var parReturn2D = new double[0];
                var solNatures = new Inventor.SolutionNatureEnum[0];

                //Transform 3D Coordinates to 2D
                PlaneGeom.Evaluator.GetParamAtPoint(ref C_Pt3D, ref outParams, ref outPoint, ref parReturn2D, ref solNatures);

                var distance = new double[] { parReturn2D[0] - parReturn2D[2], parReturn2D[1] - parReturn2D[3] };

                // The centre is the second UV pair because it was the second point passed in.
                circleCenter2D = new double[] { parReturn2D[2], parReturn2D[3] };

                circleRadius2D = Math.Sqrt(distance[0] * distance[0] + distance[1] * distance[1]);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Classifies faces that CalculateParams treats as filling their whole UV range: planes
        /// bounded by four straight edges where edges 2 to 4 are each parallel or perpendicular to
        /// edge 1 within 0.00001 rad, and cylinders bounded by exactly two circles.
        /// </summary>
        internal static bool CheckForRectangular(Inventor.FaceProxy lightFace)
        {
            // Plane faces with 4 connecting edges
            if (lightFace.Geometry is Inventor.Plane)
            {
                // Check the otherwise
                if (lightFace.Edges.Count == 4)
                {
                    // Are the edges all planes?
                    if (lightFace.Edges.OfType<Inventor.Edge>().Any(edge => !(edge.Geometry is Inventor.LineSegment)))
                    { return false; }
                    else
                    {
                        // One edge must be orthoginal to all other (and right.. but thats value can't be so extremly small)
                        var tol = 0.00001;

                        // Loop all edges
                        double ang;
                        // The Edges collection is 1-based, so i runs over edges 2, 3 and 4 against
                        // edge 1; angles near 0 or π count as parallel, near π/2 as perpendicular.
                        for (int i = 2; i < 5; i++)
                        {
                            ang = GetAngle(lightFace.Edges[1].Geometry as Inventor.LineSegment, lightFace.Edges[i].Geometry as Inventor.LineSegment);

                            // if current face is orthoginal - skip this check
                            if (ang <= tol || Math.Abs(ang - Math.PI / 2) <= tol || Math.Abs(ang - Math.PI) <= tol) { }
                            else return false;
                        }

                        // All three comparisons passed.
                        return true;
                    }
                }
                else return false;
            }
            // Cylinder faces with bottom and top geometry
            else if (lightFace.Geometry is Inventor.Cylinder)
            {
                // Count
                if (lightFace.Edges.Count == 2)
                {
                    // Geometry
                    if (!(lightFace.Edges[1].Geometry is Inventor.Circle) || !(lightFace.Edges[2].Geometry is Inventor.Circle))
                    { return false; }

                    // Both edges must be circles; any other curve disqualifies the cylinder.
                    return true;
                }
                else return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Angle in [0, π] between the start-to-end directions of two segments, from their dot
        /// product divided by both lengths.
        /// </summary>
        private static double GetAngle(Inventor.LineSegment lineSegment1, Inventor.LineSegment lineSegment2)
        {
            // Coords
            var lineStartCoords = new double[3];
            var lineEndCoords = new double[3];

            lineSegment1.Evaluator.GetEndPoints(ref lineStartCoords, ref lineEndCoords);

            // VectorDesc
            double[] line1;
            line1 = new double[] { lineEndCoords[0] - lineStartCoords[0], lineEndCoords[1] - lineStartCoords[1], lineEndCoords[2] - lineStartCoords[2] };

            // Coords
            var line2StartCoords = new double[3];
            var line2EndCoords = new double[3];

            lineSegment2.Evaluator.GetEndPoints(ref line2StartCoords, ref line2EndCoords);

            // VectorDesc
            double[] line2;
            line2 = new double[] { line2EndCoords[0] - line2StartCoords[0], line2EndCoords[1] - line2StartCoords[1], line2EndCoords[2] - line2StartCoords[2] };

            // Rounding can push the cosine just past ±1, where Math.Acos returns NaN, so values at
            // or beyond those limits are mapped to 0 or π before Acos.
            double cosAng = (line1[0] * line2[0] + line1[1] * line2[1] + line1[2] * line2[2])
                            / (Math.Sqrt(line1[0] * line1[0] + line1[1] * line1[1] + line1[2] * line1[2])
                               * Math.Sqrt(line2[0] * line2[0] + line2[1] * line2[1] + line2[2] * line2[2])
                              );

            // Limit cosAng to |cosAng| <= 1
            if (cosAng >= 1d) return 0d;
            else if (cosAng <= -1d) return Math.PI;

            return Math.Acos(cosAng);
        }
    }
}
