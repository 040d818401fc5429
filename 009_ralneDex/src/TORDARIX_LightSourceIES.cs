/*
 * Represents an IES light source placed as an Inventor occurrence and turns its stored photometric
 * table into rays for the simulation. The constructor reads the beam, file name, selected planes
 * and ray count from the occurrence's attributes, and SaveDataToOccurrence writes them back inside
 * one transaction. GetRays deserializes the IES table from a byte-array attribute and emits rays
 * that start at the occurrence origin and are turned by its transformation; Type B tables are
 * first converted to Type C angles. GetRayData fills the flat Vectors and Intensities lists
 * instead. The static Save and Load helpers do the attribute serialization for any type.
 */
using Inventor;
using OpticData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using ralneDex.IES;

namespace ralneDex
{
    [Serializable()]
    public class TORDARIX_LightSourceIES : TORDARIX_ILightSource
    {
        #region Fields
        string _lightSourceGUID = "";
        TORDARIX_Beam _lightBeam = null;
        ComponentOccurrence _lightSourceOccurrence = null;
        string _IESFile = "";
        /// <summary>
        /// Stays 10,000,000 only when InitializeFromOccurrence fails before reaching the ray count;
        /// otherwise the attribute value, or its fallback of 10000, replaces it.
        /// </summary>
        long rayCount = 10000000;
        [Obsolete]
        public bool BPartialDistribution
        {
            get { return _bPartialDistribution; }
            set { _bPartialDistribution = value; }
        }


        public long RayCount
        {
            get { return rayCount; }
            set { rayCount = value; }
        }

        /// <summary>
        /// Indices into the table's horizontal angles, not angles themselves; GetRays uses each one
        /// as a position in HorizontalAngles and as the candela row.
        /// </summary>
        int[] _selectedPlanes = new int[0];

        public int[] SelectedPlanes
        {
            get { return _selectedPlanes; }
            set { _selectedPlanes = value; }
        }

        bool _bPartialDistribution = false;

        /// <summary>
        /// Flat x, y, z triples filled by GetRayData, where entry k of intensities belongs to
        /// vectors[3k] through vectors[3k+2]; both stay null until GetRayData runs.
        /// </summary>
        List<double> vectors = null;
        List<double> intensities = null;
        #endregion
        #region Constructors
        public TORDARIX_LightSourceIES(ComponentOccurrence inventorOccurrence)
        {
            InitializeFromOccurrence(inventorOccurrence);
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Sets the occurrence first so it is kept even when reading fails. Any exception while
        /// reading the beam or the attributes drops to a fallback beam built from the first global
        /// spectrum, and the values already read before the failure keep their new settings.
        /// </summary>
        public void InitializeFromOccurrence(ComponentOccurrence sourceOccurrence)
        {
            LightSourceOccurrence = sourceOccurrence;
            try
            {
                LightBeam = new TORDARIX_Beam(sourceOccurrence);
                IESFile = sourceOccurrence.GetAttribute<string>("IES_FileName", "");

                SelectedPlanes = TORDARIX_Serialization.readByteArray<int[]>(sourceOccurrence.GetAttribute<byte[]>("TORDARIX_IESLightSource_SelectedPlanes", new byte[0]));

                // The count is stored as a double attribute by SaveDataToOccurrence and converted
                // back here; Convert.ToInt64 rounds to the nearest whole number.
                RayCount = Convert.ToInt64(sourceOccurrence.GetAttribute<double>("TORDARIX_IESLightSource_RayCount", 10000));
            }
            catch
            {
                TORDARIX_Utility.Log("Exception in TORDARIX_LightSourceIES > InitializeFromOccurrence");
                try
                {
                    LightBeam = new TORDARIX_Beam(TORDARIX_Utility.Spectrums[0], _lightSourceGUID);
                }
                catch
                {
                    TORDARIX_Utility.Log("Exception in TORDARIX_LightSourceIES > InitializeFromOccurrence >  LightBeam = new TORDARIX_Beam");
                }
            }
        }
        #endregion

        #region Conversions
        public override string ToString()
        {
            return LightSourceOccurrence.Name;
        }
        #endregion

        #region Properties
        public ComponentOccurrence LightSourceOccurrence
        {
            get { return _lightSourceOccurrence; }
            set { _lightSourceOccurrence = value; }
        }
        /// <summary>
        /// Reads the GUID from the attribute set on each access and caches it in the field. When
        /// the set or the attribute is missing, a new random GUID is returned and cached but not
        /// written back, so each failing access yields a different value.
        /// </summary>
        public string LightSourceGUID
        {
            get
            {
                try
                {
                    _lightSourceGUID = LightSourceOccurrence.AttributeSets["TORDARIX_Optic_Attributes"]["TORDARIX_LightSource_GUID"].Value.ToString();

                }
                catch
                {
                    TORDARIX_Utility.Log("Exception in TORDARIX_LightSourceIES > public string LightSourceGUID get");
                    _lightSourceGUID = Guid.NewGuid().ToString();
                }
                return _lightSourceGUID;

            }
        }
        public TORDARIX_Beam LightBeam
        {
            get { return _lightBeam; }
            set { _lightBeam = value; }
        }
        public string IESFile
        {
            get { return _IESFile; }
            set { _IESFile = value; }
        }

       
        #endregion

        #region Public Methods
        public bool InitializeBeam(TORDARIX_LightSimClass caller)
        {
            return true;
        }

        /// <summary>
        /// Stores any serializable value as one byte-array attribute, first creating the attribute
        /// set when its name is not yet in use.
        /// </summary>
        public static void SaveDataToOccurrence<T>(T data, ComponentOccurrence occ, string AttributeName)
        {
            byte[] array = TORDARIX_Serialization.writeByteArray<T>(data);
            AttributeSet Barr = null;
            if (occ.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
            {
                Barr = occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
            }
            else
            {
                Barr = occ.AttributeSets.Add("TORDARIX_Optic_Attributes", false);
            }
            occ.SetAttribute(AttributeName, array, ValueTypeEnum.kByteArrayType);

        }
        /// <summary>
        /// Reverses SaveDataToOccurrence. It returns default(T), which is null for reference types,
        /// when either the attribute set or the named attribute is missing; otherwise it
        /// deserializes the stored bytes.
        /// </summary>
        public static T LoadDataFromOccurrence<T>(ComponentOccurrence occ, string AttributeName)
        {
            AttributeSet Barr = null;
            if (occ.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
            {
                Barr = occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
            }
            if (Barr != null && Barr.get_NameIsUsed(AttributeName))
            {
                Inventor.Attribute b = Barr.get_Item(AttributeName);
                byte[] bytes = b.Value as byte[];
                return TORDARIX_Serialization.readByteArray<T>(bytes);

            }

            return default(T);
        }
        #endregion
        #region IFX64_LightsourceObject Members

        /// <summary>
        /// Produces the simulation rays for a part occurrence and returns null for any other kind
        /// of definition. Every ray starts at the occurrence's translation, and its direction is
        /// the IES direction transformed by the occurrence's matrix. Each ray carries its candela
        /// value, a solid angle, and a start flux equal to the product of the two.
        /// </summary>
        public List<TORDARIX_LightRay> GetRays(TORDARIX_ILightSource argSrc, TORDARIX_LightSimSettings argSettings, Process CalculationStopper = null)
        {
            List<TORDARIX_LightRay> rays = new List<TORDARIX_LightRay>();
            TORDARIX_IES_LightRay newRay = null;

            if (_lightSourceOccurrence.Definition is PartComponentDefinition)
            {
                AssemblyComponentDefinition assemblyDef = ((AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument).ComponentDefinition;
                //Get the IES data from the component
                TORDARIX_IES iesData = LoadDataFromOccurrence<TORDARIX_IES>(_lightSourceOccurrence, "TORDARIX_IES_Data");
                //Get all selected horizontal sections
                double[] vector = new double[3];
                double[] columns = new double[SelectedPlanes.Length];

                for (int l = 0; l < SelectedPlanes.Length; l++)
                {
                    // Converts selected plane indices to angles; planes {0, 2} over horizontal
                    // angles 0, 45, 90 give columns 0 and 90.
                    columns[l] = iesData.HorizontalAngles[SelectedPlanes[l]];
                }

                //Find the maximum Candelavalue in this file
                double MaximumCandela = iesData.CandelaValues.Select(values => values.Max()).Max();
                // Threshold relative to the brightest sample: with a peak of 1000 cd and an
                // IntensityThreshold of 0.01, only samples above 10 cd become rays. Only the
                // non-Type B branch applies it.
                double candelaThreshold = MaximumCandela * TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.IntensityThreshold;
                //Ray insertion point
                double[] startVertex = new double[3];
                _lightSourceOccurrence.Transformation.Translation.GetVectorData(ref startVertex);

                double[] m = new double[16];
                // The 16 matrix values carry both rotation and translation; the origin is read
                // separately above, so every ray of this source shares one start point.
                _lightSourceOccurrence.Transformation.GetMatrixData(ref m);
                if (iesData.Photometric_Type == IES.TORDARIX_IES.PhotometricType.TypeB)
                {
                    int numVer = iesData.VerticalAngles.Count;
                    int numHor = iesData.HorizontalAngles.Count;
                    // A Type B file covering only 0 to 90 degrees is laterally symmetric and is
                    // mirrored to -90. The loop stops before index 0 so the 0 degree column is not
                    // added twice. For example, angles 0,45,90 become 0,45,90,-90,-45.
                    if (iesData.HorizontalAngles.First() == 0 && iesData.HorizontalAngles.Last() == 90)
                    {
                        for (int i = numHor - 1; i > 0; i--)
                        {
                            iesData.HorizontalAngles.Add(-iesData.HorizontalAngles[i]);
                            iesData.CandelaValues.Add(iesData.CandelaValues[i]);
                        }
                    }
                    numVer = iesData.VerticalAngles.Count;
                    numHor = iesData.HorizontalAngles.Count;
                    // Each entry holds Type C theta, phi and the candela value; the table is
                    // indexed [horizontal][vertical], hence CandelaValues[j][i].
                    List<double[]> tmpTheta = new List<double[]>();
                    for (int i = 0; i < numVer; i++)
                    {
                        //row = first
                        //numVer equal to row count
                        for (int j = 0; j < numHor; j++)
                        {
                            //col = second
                            //numHor equal to col count
                            double coordTheta, coordPhi;
                            InventorGeometry.ExportModel.ConvertCoordsTypeBtoTypeC(iesData.VerticalAngles[i], iesData.HorizontalAngles[j], out coordTheta, out coordPhi);
                            tmpTheta.Add(new double[] { coordTheta, coordPhi, iesData.CandelaValues[j][i] });
                        }
                    }
                    // The samples share 2π steradians equally, whatever their angular spacing; 10
                    // vertical by 5 horizontal angles give 50 samples of about 0.126 sr each. This
                    // branch ignores SelectedPlanes and the threshold and keeps every sample above
                    // zero.
                    double solid = 2 * Math.PI / tmpTheta.Count;
                    for (int i = 0; i < tmpTheta.Count; i++)
                    {
                        if (tmpTheta[i][2] > 0)
                        {
                            vector = TORDARIX_Math.SphericalToCartesian(tmpTheta[i][0] / 180 * Math.PI, tmpTheta[i][1] / 180 * Math.PI, 1);
                            //for some weird reason here the lightrays are pointing in the opposite direction
                            vector = TORDARIX_Math.SetVectorLength(vector, TORDARIX_Math.GetVectorLength(vector) * -1);
                            vector = TORDARIX_Math.TransformVector(vector, m);
                            newRay = new TORDARIX_IES_LightRay(argSrc.LightBeam);
                            newRay.Direction = vector;
                            newRay.Vertices.Add(startVertex);
                            newRay.CandelaValue = tmpTheta[i][2];
                            newRay.SolidAngle = solid;
                            // Start flux is candela times solid angle, the intensity integrated
                            // over the sample's share of directions.
                            newRay.StartLumen = newRay.CandelaValue * newRay.SolidAngle;
                            rays.Add(newRay);
                        }
                    }


                }
                else
                {
                    // Any table that is not Type B: one ray per selected plane and vertical angle
                    // whose candela value is above the threshold.
                    for (int j = 0; j < columns.Length; j++)
                    {
                        //Create a vector for each section side and scale it according to the Candelavalue
                        for (int i = 0; i < iesData.VerticalAngles.Count; i++)
                        {
                            // The candela table is indexed [plane][vertical]. Here j indexes the
                            // selected-plane column, so the row used is SelectedPlanes[j].
                            if (iesData.CandelaValues[SelectedPlanes[j]][i] > candelaThreshold)
                            {
                                vector = TORDARIX_Math.SphericalToCartesian(iesData.VerticalAngles[i] / 180 * Math.PI, columns[j] / 180 * Math.PI, 1);
                                vector = TORDARIX_Math.TransformVector(vector, m);
                                newRay = new TORDARIX_IES_LightRay(argSrc.LightBeam);
                                newRay.Direction = vector;
                                newRay.Vertices.Add(startVertex);
                                newRay.CandelaValue = iesData.CandelaValues[SelectedPlanes[j]][i];
                                // The solid angle depends on the vertical angle list, this index
                                // and the count of selected planes, not on all the planes in the
                                // file.
                                newRay.SolidAngle = TORDARIX_IES_LightRay.GetSolidAngle(iesData.VerticalAngles, i, columns.Length);
                                newRay.StartLumen = iesData.CandelaValues[SelectedPlanes[j]][i] * newRay.SolidAngle;
                                rays.Add(newRay);
                            }
                        }
                    }
                }

                

                return rays;
            }
            else
            {
                return null;
            }


        }
        #endregion

        #region IFX64_LightSourceObject Members

        /// <summary>
        /// Fills Vectors and Intensities with one unit direction per nonzero candela sample over
        /// every horizontal plane in the table, ignoring SelectedPlanes, the threshold and the
        /// photometric type. Directions are rotated by the matrix of argSrc's occurrence, while the
        /// candela table comes from this instance's occurrence. Returns false on any exception,
        /// leaving the lists holding whatever was added before it.
        /// </summary>
        public bool GetRayData(TORDARIX_ILightSource argSrc, TORDARIX_LightSimSettings argSettings, Process CalculationStopper = null)
        {
            TORDARIX_IES iesData = LoadDataFromOccurrence<TORDARIX_IES>(_lightSourceOccurrence, "TORDARIX_IES_Data");
            double[] m = new double[16];
            argSrc.LightSourceOccurrence.Transformation.GetMatrixData(ref m);
            vectors = new List<double>();
            intensities = new List<double>();
            double[] tempVector = new double[3];
            try
            {
                for (int i = 0; i < iesData.VerticalAngles.Count; i++)
                {
                    double theta = iesData.VerticalAngles[i] * Math.PI / 180;
                    for (int j = 0; j < iesData.HorizontalAngles.Count; j++)
                    {
                        // Zero samples are skipped, so both lists contain only emitting directions
                        // and stay parallel.
                        if (iesData.CandelaValues[j][i] == 0)
                        {
                            continue;
                        }
                        double phi = iesData.HorizontalAngles[j] * Math.PI / 180;
                        tempVector = TORDARIX_Math.SphericalToCartesian(theta, phi, 1.0);
                        tempVector = RotateVector(tempVector, m);
                        vectors.AddRange(tempVector);
                        intensities.Add(iesData.CandelaValues[j][i]);
                    }
                }
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Multiplies by the upper-left 3×3 of the 16-value matrix read row by row, so the
        /// translation at indices 3, 7 and 11 is ignored and directions stay directions. Example:
        /// with rows (0,-1,0), (1,0,0) and (0,0,1), a 90 degree turn about z, the vector (1,0,0)
        /// becomes (0,1,0).
        /// </summary>
        private static double[] RotateVector(double[] vector, double[] matrix)
        {
            return new double[]
            {
                matrix[0] * vector[0] + matrix[1] * vector[1] + matrix[2] * vector[2],
                matrix[4] * vector[0] + matrix[5] * vector[1] + matrix[6] * vector[2],
                matrix[8] * vector[0] + matrix[9] * vector[1] + matrix[10] * vector[2],
            };
        }
        #endregion

        /// <summary>
        /// Writes the spectrum name, selected planes, file name and ray count inside one Inventor
        /// transaction, so they form a single undo step. Any failure aborts it, and none of the
        /// writes remain.
        /// </summary>
        public void SaveDataToOccurrence()
        {
            Transaction attTransaction = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(TORDARIX_Utility.InvApp.ActiveDocument, "LS Save Attributes");
            try
            {
                LightSourceOccurrence.SetAttribute("TORDARIX_LightSource_SpectrumName", LightBeam.InitialSpectrum.Name, ValueTypeEnum.kStringType);
                LightSourceOccurrence.SetAttribute("TORDARIX_IESLightSource_SelectedPlanes", TORDARIX_Serialization.writeByteArray<int[]>(SelectedPlanes), ValueTypeEnum.kByteArrayType);
                LightSourceOccurrence.SetAttribute("IES_FileName", _IESFile, ValueTypeEnum.kStringType);
                LightSourceOccurrence.SetAttribute("TORDARIX_IESLightSource_RayCount", (double)RayCount, ValueTypeEnum.kDoubleType);
                attTransaction.End();
            }
            catch { attTransaction.Abort(); }
        }

        /// <summary>
        /// Null until GetRayData has run; holds three values per direction.
        /// </summary>
        public List<double> Vectors
        {
            get { return vectors; }
        }

        public List<double> Intensities
        {
            get { return intensities; }
        }
    }
}
