/*
 * Turns photometric data stored on an Inventor part occurrence into light rays for the simulation.
 * Settings such as the IES file name, selected planes and ray count are read from occurrence
 * attributes on construction and written back inside one transaction, while the photometric table
 * itself lives in a serialized byte-array attribute read by the generic load helper. GetRays emits
 * one ray per retained angular sample, starting at the occurrence origin and rotated into world
 * orientation; Type B data is converted to Type C angles, other types use only the selected planes
 * and a threshold. GetRayData instead fills the flat lists behind Vectors and Intensities.
 */
using Inventor;
using ralneDex.IES;
using InventorGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;

namespace ralneDex
{
    [Serializable]
    public class FX64_LightSourceIES : FX64_ILightSource
    {
        #region variables
        /// <summary>
        /// Cached by the LightSourceGUID getter; the fallback beam in InitializeFromOccurrence
        /// reads this field directly.
        /// </summary>
        private string _lightSourceGUID = "";

        private FX64_Beam _lightBeam;

        private string _IESFile = "";

        private Inventor.ComponentOccurrence _lightSourceOccurrence;

        /// <summary>
        /// Value before initialization; InitializeFromOccurrence overwrites it from the attribute,
        /// passing 10000.0 as the fallback.
        /// </summary>
        private long rayCount = 10000000;

        /// <summary>
        /// Indices into the IES horizontal-angle list; the non-Type-B branch of GetRays uses only
        /// these planes.
        /// </summary>
        private int[] _selectedPlanes = new int[0];

        private bool _bPartialDistribution;

        /// <summary>
        /// Filled by GetRayData: vectors holds x, y, z triples back to back, so direction k sits at
        /// indices 3k to 3k+2 and pairs with intensities[k]. Both stay null until GetRayData runs.
        /// </summary>
        private List<double> vectors;
        private List<double> intensities;
        #endregion
        #region constructors
        #region constructors

        public FX64_LightSourceIES(Inventor.ComponentOccurrence inventorOccurrence)
        {
            InitializeFromOccurrence(inventorOccurrence);
        }

        #endregion

        public void InitializeFromOccurrence(Inventor.ComponentOccurrence sourceOccurrence)
        {
            LightSourceOccurrence = sourceOccurrence;

            try
            {
                // Properties assigned before a failure keep their values; the catch only replaces
                // LightBeam.
                LightBeam = new FX64_Beam(sourceOccurrence);

                IESFile = LightSourceOccurrence.GetAttribute("IES_FileName", "");

                SelectedPlanes = FX64_Serialization.readByteArray<int[]>(LightSourceOccurrence.GetAttribute("FX64_IESLightSource_SelectedPlanes", new byte[0]));

                // The ray count is stored as a double attribute, so it is converted back to a long
                // here; Convert.ToInt64 rounds to the nearest integer.
                RayCount = Convert.ToInt64(LightSourceOccurrence.GetAttribute("FX64_IESLightSource_RayCount", 10000.0));
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, "InitializeFromOccurrence"); FX64_Utility.Log("Exception in FX64_LightSourceIES > InitializeFromOccurrence");
                // Fallback beam built from the first global spectrum and the cached GUID field,
                // without another attribute read; if this also fails, LightBeam keeps whatever
                // value it had before.
                try { LightBeam = new FX64_Beam(FX64_Utility.Spectrums[0], _lightSourceGUID); }
                catch (Exception ex2) { FX64_Utility.LogException(ex2, "InitializeFromOccurrence"); FX64_Utility.Log("Exception in FX64_LightSourceIES > InitializeFromOccurrence >  LightBeam = new FX64_Beam"); }
            }
        }


        public override string ToString()
        {
            return this._lightSourceOccurrence.Name;
        }


        public Inventor.ComponentOccurrence LightSourceOccurrence { get => _lightSourceOccurrence; set => _lightSourceOccurrence = value; }
        /// <summary>
        /// Reads the GUID attribute on every call. When it is missing or unreadable, a new random
        /// GUID is cached and returned but not written to the occurrence, so each failing read
        /// yields a different value.
        /// </summary>
        public string LightSourceGUID
        {
            get
            {
                try { _lightSourceGUID = LightSourceOccurrence.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_GUID"].Value.ToString(); }
                catch (Exception ex) { FX64_Utility.LogException(ex, "LightSourceGUID"); FX64_Utility.Log("Exception in FX64_LightSourceIES > public string LightSourceGUID get"); _lightSourceGUID = Guid.NewGuid().ToString(); }
                return _lightSourceGUID;
            }
        }

        public FX64_Beam LightBeam { get => _lightBeam; set => _lightBeam = value; }
        public string IESFile { get => _IESFile; set => _IESFile = value; }
        /// <summary>
        /// Neither persisted by SaveDataToOccurrence nor read by GetRays.
        /// </summary>
        [Obsolete]
        public bool BPartialDistribution { get => _bPartialDistribution; set => _bPartialDistribution = value; }
        public long RayCount { get => rayCount; set => rayCount = value; }
        public int[] SelectedPlanes { get => _selectedPlanes; set => _selectedPlanes = value; }


        /// <summary>
        /// Does no work and always reports success; rays are produced by GetRays.
        /// </summary>
        public bool InitializeBeam(FX64_LightSimClass caller)
        {
            return true;
        }


        /// <summary>
        /// Serializes data into an attribute of an Inventor Occurrence.
        /// </summary>
        /// <typeparam name="T">Type of object to serialize.</typeparam>
        /// <param name="data">Object to serialize.</param>
        /// <param name="occ">Inventor Occurrence that receives the serialized data (byte array).</param>
        /// <param name="AttributeName">Name of the Attribute containing the serialized object.</param>
        public static void SaveDataToOccurrence<T>(T data, Inventor.ComponentOccurrence occ, string AttributeName)
        {
            byte[] xDoc = FX64_Serialization.writeByteArray(data);

            // Makes sure the FX64_Optic_Attributes set exists, adding it when absent, before the
            // attribute is written.
            if (occ.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
            {
                AttributeSet attSet = occ.AttributeSets["FX64_Optic_Attributes"];
            }
            else
            {
                AttributeSet attSet = occ.AttributeSets.Add("FX64_Optic_Attributes");
            }

            occ.SetAttribute(AttributeName, xDoc, ValueTypeEnum.kByteArrayType);

        }

        /// <summary>
        /// Reads and deserializes a byte-array attribute from the FX64_Optic_Attributes set;
        /// returns default(T), null for class types, when the set or the attribute is missing.
        /// </summary>
        public static T LoadDataFromOccurrence<T>(Inventor.ComponentOccurrence occ, string AttributeName)
        {
            AttributeSet attSet = null;
            if (occ.AttributeSets.NameIsUsed["FX64_Optic_Attributes"]) { attSet = occ.AttributeSets["FX64_Optic_Attributes"]; }
            if (attSet != null && attSet.NameIsUsed[AttributeName])
            {
                return FX64_Serialization.readByteArray<T>(attSet[AttributeName].Value as byte[]);
            }

            return default;

        }

        /// <summary>
        /// Builds one FX64_IES_LightRay per retained sample, attached to argSrc's beam. Returns
        /// null unless the occurrence is a part; otherwise it needs an active assembly document and
        /// a stored FX64_IES_Data attribute.
        /// </summary>
        public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings, System.Diagnostics.Process CalculationStopper = null)
        {
            List<FX64_LightRay> rays = new List<FX64_LightRay>();
            FX64_IES_LightRay Ray = null;

            if (!(LightSourceOccurrence.Definition is PartComponentDefinition)) { return null; }

            AssemblyComponentDefinition asmDef = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;

            ComponentDefinition pDef = LightSourceOccurrence.Definition;

            ralneDex.IES.FX64_IES iesData = LoadDataFromOccurrence<ralneDex.IES.FX64_IES>(LightSourceOccurrence, "FX64_IES_Data");

            double[] direction = new double[3];

            double[] horizontalAngles = new double[SelectedPlanes.Length];

            for (int i = 0; i < SelectedPlanes.Length; i++)
            {
                // Maps each selected plane index to its horizontal angle; an index beyond the data
                // throws.
                horizontalAngles[i] = iesData.HorizontalAngles[SelectedPlanes[i]];
            }

            // Threshold for the non-Type-B branch: the highest candela anywhere in the table times
            // the configured IntensityThreshold. Example: a 2000 cd peak with threshold 0.01 keeps
            // only samples above 20 cd.
            double MaxCandela = iesData.CandelaValues.Select(values => values.Max()).Max() * FX64_Utility.LambdaSpectApplication.GeneralSettings.IntensityThreshold;

            double[] translation = new double[3];

            // Every ray's first vertex is this same array, so all rays share one start-point
            // object at the occurrence origin.
            LightSourceOccurrence.Transformation.Translation.GetVectorData(ref translation);

            double[] transformationMatrix = new double[16];

            // Row-major 4×4 matrix of the occurrence; RotateVector uses only its rotation block.
            LightSourceOccurrence.Transformation.GetMatrixData(ref transformationMatrix);

            double steradians = (4 * Math.PI) / (horizontalAngles.Length * iesData.VerticalAngles.Count);

            // Type B data is mirrored when needed and converted to Type C angles; all planes are
            // used, not just the selected ones, and only positive candela values produce rays.
            if (iesData.Photometric_Type == FX64_IES.PhotometricType.TypeB)
            {
                int verticalAngleCount = iesData.VerticalAngles.Count;
                int horizontalAngleCount = iesData.HorizontalAngles.Count;

                // Uses an exact comparison. Data covering 0 to 90 degrees is laterally symmetric and
                // is mirrored to reach -90. With [0, 30, 60, 90], the loop appends -90, -60 and -30;
                // 0 itself is skipped so it is not duplicated.
                if (iesData.HorizontalAngles.First() == 0 && iesData.HorizontalAngles.Last() == 90)
                {
                    for (int i = horizontalAngleCount - 1; i > 0; i--)
                    {
                        iesData.HorizontalAngles.Add(-iesData.HorizontalAngles[i]);
                        // The mirrored entry reuses the same candela row object; all changes stay
                        // in this freshly loaded object and are not saved back.
                        iesData.CandelaValues.Add(iesData.CandelaValues[i]);
                    }
                }

                verticalAngleCount = iesData.VerticalAngles.Count;
                horizontalAngleCount = iesData.HorizontalAngles.Count;

                List<double[]> combineddatapoints = new List<double[]>();

                for (int verticalIndex = 0; verticalIndex < verticalAngleCount; verticalIndex++)
                {
                    for (int horizontalIndex = 0; horizontalIndex < horizontalAngleCount; horizontalIndex++)
                    {
                        ExportModel.ConvertCoordsTypeBtoTypeC(iesData.VerticalAngles[verticalIndex], iesData.HorizontalAngles[horizontalIndex], out double hAngleC, out double vAngleC);

                        // Each data point is {Type C horizontal angle, Type C vertical angle,
                        // candela}, angles in degrees.
                        combineddatapoints.Add(new double[] { hAngleC, vAngleC, iesData.CandelaValues[horizontalIndex][verticalIndex] });

                    }
                }

                // Every sample gets an equal share of a hemisphere, zero-candela samples included:
                // 7 planes × 19 vertical angles give 133 points and 2π/133 ≈ 0.0472 sr each.
                double totalSteradians = (2 * Math.PI) / combineddatapoints.Count;

                foreach (double[] datapoint in combineddatapoints)
                {
                    if (datapoint[2] > 0)
                    {
                        Ray = new FX64_IES_LightRay(argSrc.LightBeam);

                        direction = FX64_Math.SphericalToCartesian((datapoint[0]) / 180 * Math.PI, datapoint[1] / 180 * Math.PI, 1);
                        // Rescaling the vector to minus its own length reverses it.
                        direction = FX64_Math.SetVectorLength(direction, FX64_Math.GetVectorLength(direction) * (-1));
                        Ray.Direction = RotateVector(direction, transformationMatrix);

                        Ray.Vertices.Add(translation);

                        Ray.CandelaValue = datapoint[2];
                        Ray.SolidAngle = totalSteradians;
                        // Candela times steradians gives the sample's flux in lumens.
                        Ray.StartLumen = Ray.CandelaValue * Ray.SolidAngle;
                        rays.Add(Ray);
                    }
                }
            }
            else
            {
                for (int i = 0; i < horizontalAngles.Length; i++)
                {
                    for (int j = 0; j < iesData.VerticalAngles.Count; j++)
                    {
                        // Strict comparison: a sample exactly at the threshold is dropped.
                        if ((iesData.CandelaValues[SelectedPlanes[i]][j] > MaxCandela))
                        {
                            Ray = new FX64_IES_LightRay(argSrc.LightBeam);

                            // In this branch the vertical angle is the first spherical argument
                            // and the plane angle the second.
                            direction = FX64_Math.SphericalToCartesian((iesData.VerticalAngles[j] / 180) * Math.PI, (horizontalAngles[i] / 180) * Math.PI, 1);
                            Ray.Direction = RotateVector(direction, transformationMatrix);
                            Ray.Vertices.Add(translation);

                            Ray.CandelaValue = iesData.CandelaValues[SelectedPlanes[i]][j];

                            // The solid angle depends on the vertical index and on how many planes
                            // were selected.
                            Ray.SolidAngle = FX64_IES_LightRay.GetSolidAngle(iesData.VerticalAngles, j, horizontalAngles.Length);
                            Ray.StartLumen = iesData.CandelaValues[SelectedPlanes[i]][j] * Ray.SolidAngle;
                            rays.Add(Ray);
                        }
                    }
                }
            }

            return rays;
        }

        /// <summary>
        /// Same angular walk as GetRays but over every plane and without the threshold: each
        /// nonzero candela sample adds its rotated unit direction to vectors and its candela to
        /// intensities. Returns false after logging any exception, leaving the lists partly filled;
        /// no ray objects are created.
        /// </summary>
        public bool GetRayData(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings, System.Diagnostics.Process CalculationStopper = null)
        {
            ralneDex.IES.FX64_IES iesData = LoadDataFromOccurrence<ralneDex.IES.FX64_IES>(LightSourceOccurrence, "FX64_IES_Data");

            double[] transformationMatrix = new double[16];
            argSrc.LightSourceOccurrence.Transformation.GetMatrixData(ref transformationMatrix);

            vectors = new List<double>();
            intensities = new List<double>();
            double[] direction = new double[3];

            try
            {
                double verticalAngle, horizontalAngle;

                for (int verticalIndex = 0; verticalIndex < iesData.VerticalAngles.Count; verticalIndex++)
                {
                    verticalAngle = ((iesData.VerticalAngles[verticalIndex]) * Math.PI) / 180d;

                    for (int horizontalIndex = 0; horizontalIndex < iesData.HorizontalAngles.Count; horizontalIndex++)
                    {
                        if (iesData.CandelaValues[horizontalIndex][verticalIndex] != 0)
                        {
                            horizontalAngle = ((iesData.HorizontalAngles[horizontalIndex]) * Math.PI) / 180d;
                            direction = FX64_Math.SphericalToCartesian(verticalAngle, horizontalAngle, 1);
                            // transform direction using the lightsource local coordinate system                            
                            direction = RotateVector(direction, transformationMatrix);
                            vectors.AddRange(direction);
                            intensities.Add(iesData.CandelaValues[horizontalIndex][verticalIndex]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, "GetRayData");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies only the upper-left 3×3 block of the row-major 4×4 matrix, skipping elements 3,
        /// 7 and 11 that hold translation, so directions are rotated but not moved.
        /// </summary>
        private static double[] RotateVector(double[] vector, double[] matrix)
        {
            return new double[]
            {
                matrix[0] * vector[0] + matrix[1] * vector[1] + matrix[2] * vector[2],
                matrix[4] * vector[0] + matrix[5] * vector[1] + matrix[6] * vector[2],
                matrix[8] * vector[0] + matrix[9] * vector[1] + matrix[10] * vector[2]
            };
        }

        /// <summary>
        /// Writes spectrum name, selected planes, IES file name and ray count inside one
        /// transaction; End commits them, while any exception aborts it so none of the writes
        /// remains. LightBeam and its InitialSpectrum must be set.
        /// </summary>
        public void SaveDataToOccurrence()
        {
            Transaction SaveTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");
            try
            {
                LightSourceOccurrence.SetAttribute("FX64_LightSource_SpectrumName", LightBeam.InitialSpectrum.Name, Inventor.ValueTypeEnum.kStringType);

                LightSourceOccurrence.SetAttribute("FX64_IESLightSource_SelectedPlanes", FX64_Serialization.writeByteArray(this.SelectedPlanes), Inventor.ValueTypeEnum.kByteArrayType);

                LightSourceOccurrence.SetAttribute("IES_FileName", _IESFile, Inventor.ValueTypeEnum.kStringType);

                LightSourceOccurrence.SetAttribute("FX64_IESLightSource_RayCount", Convert.ToDouble(RayCount), Inventor.ValueTypeEnum.kDoubleType);

                SaveTransaction.End();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, "SaveDataToOccurrence");
                SaveTransaction.Abort();
            }

        }

        #endregion

        #region properties

        public List<double> Vectors
        {
            get
            {
                return vectors;
            }
        }
        public List<double> Intensities
        {
            get
            {
                return intensities;
            }
        }

        #endregion
    }
}
