using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using System.Windows.Forms;
using SysaTra;
using GeometryDefinitions;
using FX64_Detector;
using System.IO;
using System.Diagnostics;
using System.Drawing;

namespace ralneDex
{
    /// <summary>
    /// Point light sources emit light from one point into different directions
    /// the aim of this class is to simulate a light source which is simulating one real-life light source
    /// </summary>
    [Serializable]
    public class FX64_LightSourcePoint : FX64_ILightSource
    {
        #region Fields
        /// <summary>
        /// New instances default to Random. This is the same default used when reading the
        /// distribution attribute.
        /// </summary>
        PointLightSourceDistribution _distribution = PointLightSourceDistribution.Random;
        string _lightSourceGUID = "";

        /// <summary>
        /// This is the object governing the properties like Spektrum and the like (i.e. which rays should come out of this source?)
        /// </summary>
        FX64_Beam _lightBeam = null;

        /// <summary>
        /// Reference to Inventor ComponentOccurrence which is reflecting the light source point
        /// This is the graphic appearance of the light source 3d model in the assembly
        /// </summary>
        ComponentOccurrence _lightSourceOccurrence = null;
        #endregion

        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public FX64_LightSourcePoint()
        {
            // Only this constructor creates a beam up front. The occurrence constructor builds it
            // from the stored attributes instead.
            _lightBeam= new FX64_Beam();
        }

        /// <summary>
        /// Contructor
        /// </summary>
        public FX64_LightSourcePoint(ComponentOccurrence inventorOccurrence)
        {
            InitializeFromOccurrence(inventorOccurrence);
        }

        public override string ToString()
        {
            return _lightSourceOccurrence.Name;
        }


        /// <summary>
        /// Creates a PointLightSource from an existing Inventor Occurrence
        /// </summary>
        /// <param name="sourceOccurrence"></param>
        public void InitializeFromOccurrence(ComponentOccurrence sourceOccurrence)
        {
            // The occurrence is assigned before the try, so it is kept even if reading the beam
            // fails.
            this.LightSourceOccurrence = sourceOccurrence;
            try
            {
                // If any step here throws, the beam falls back to the first entry of
                // FX64_Utility.Spectrums. If that also throws, LightBeam keeps its previous value,
                // which is null on the occurrence constructor path.
                this.LightBeam = new FX64_Beam(sourceOccurrence);
                // Any stored value other than Random selects Even, and the passed default is
                // Random.
                _distribution = sourceOccurrence.GetAttribute<string>("FX64_PointLightSource_Distribution", "Random") == "Random"
                        ? PointLightSourceDistribution.Random
                        : PointLightSourceDistribution.Even;
            }
            catch
            {
                //if this somewhow fails, we rely on a default beam.
                try
                { this.LightBeam = new FX64_Beam(FX64_Utility.Spectrums[0], this._lightSourceGUID); }
                catch { }
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Inventor Occurrence of the point light source
        /// </summary>
        public ComponentOccurrence LightSourceOccurrence
        {
            set { this._lightSourceOccurrence = value; }
            get { return this._lightSourceOccurrence; }
        }


        /// <summary>
        /// GUID of the lightsource
        /// retrieved from the InventorComponentOccurrence which is the indicator for the source
        /// generated when creation is done once, stored and rereferenced never changed afterwards
        /// </summary>
        public string LightSourceGUID
        {
            get
            {
                try
                {
                    // The GUID is reread from the occurrence on every get. The field only holds
                    // the last value returned.
                    _lightSourceGUID = this.LightSourceOccurrence.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_GUID"].Value.ToString();
                }
                catch
                {
                    //--> namensverschiebungen können beim Aktualisieren des Systems unter bestimmten bedingungen dazu führen, dass die attribute nicht mehr gefunden werden... 
                    FX64_Utility.Log("Exception in FX64_LightSourceIES > public string LightSourceGUID get");
                    // The generated GUID is kept only in the field and is not written to the
                    // occurrence.
                    _lightSourceGUID = System.Guid.NewGuid().ToString(); //=hoffentlich einzigartig
                }
                return _lightSourceGUID;

            }
        }



        /// <summary>
        /// Gets of sets the light distribution method, i.e. "random" or other distribution methods
        /// </summary>
        public PointLightSourceDistribution Distribution
        {
            set { this._distribution = value; }
            get { return this._distribution; }
        }


        /// <summary>
        /// Gets or sets the light beam definition
        /// </summary>
        public FX64_Beam LightBeam
        {
            set { this._lightBeam = value; }
            get { return this._lightBeam; }
        }
        #endregion


        /// <summary>
        /// Does nothing
        /// </summary>
        /// <param name="caller"></param>
        /// <returns></returns>
        public bool InitializeBeam(FX64_LightSimClass caller)
        {
            return true;
        }



        /// <summary>
        /// The origin and beam come from argSrc, while the ray count and distribution come from
        /// this instance.
        /// </summary>
        public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc,FX64_LightSimSettings argSettings, Process CalculationStopper = null)
        {
            var resultRaySet = new List<FX64_LightRay>();
            FX64_LightRay actual;

            // The loop compares an int against this double, so a fractional count rounds up, e.g.
            // 2.5 gives 3 rays. A count of zero or less gives an empty list.
            double totalRayCount = this.LightBeam.TotalRays;

            double theta = 0.0;
            double phi = 0.0;
            double[] actualBasePoint = new double[0];
            argSrc.LightSourceOccurrence.Transformation.Translation.GetVectorData(ref actualBasePoint);

            List<double[]> resultSet = new List<double[]>();


            //---implicitly creates random directions
            if (this.Distribution == PointLightSourceDistribution.Random)
            {
                var random = new Random();
                //Rays are completely random
                for (int i = 0; i < totalRayCount; i++)
                {
                    // phi is uniform in [0, 2π) and cos(theta) is uniform in [-1, 1]. This spreads
                    // directions evenly over the unit sphere instead of bunching them at the
                    // poles.
                    phi = 2 * Math.PI * random.NextDouble();
                    theta = Math.Acos(2 * random.NextDouble() - 1);
                    // Unit vector with x = sin(phi)sin(theta), y = sin(theta)cos(phi), z =
                    // cos(theta). For example, draws of 0.25 and 0.5 give phi = π/2 and theta =
                    // π/2, so the direction is (1, 0, 0).
                    resultSet.Add(new double[] { Math.Sin(phi) * Math.Sin(theta), Math.Sin(theta) * Math.Cos(phi), Math.Cos(theta) });
                }

                foreach (var singleRay in resultSet)
                {
                    actual = new FX64_LightRay(argSrc.LightBeam);
                    actual.Direction = singleRay;
                    actual.Vertices.Add(actualBasePoint);
                    resultRaySet.Add(actual);
                }


            }
            else
            {
                return null;
            }

           

            return resultRaySet;
        }

        /// <summary>
        /// Writes current attributes to the given InventorOccurrence
        /// </summary>
        public void SaveDataToOccurrence()
        {
            // All four writes share one transaction so they undo as a single step. On any
            // exception the transaction is aborted, and the caller is not told.
            Transaction InventorTransaction;

            //optimized with transactions
            InventorTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");
            try
            {
                this.LightSourceOccurrence.SetAttribute("FX64_LightSource_SpectrumName", this.LightBeam.InitialSpectrum.Name);
                // Intensity and ray count are stored as double-typed attributes here.
                this.LightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity", this.LightBeam.Intensity, ValueTypeEnum.kDoubleType);
                this.LightSourceOccurrence.SetAttribute("FX64_LightSource_TotalRays", this.LightBeam.TotalRays, ValueTypeEnum.kDoubleType);
                // The enum name is stored as text. InitializeFromOccurrence compares it with
                // "Random" when reading it back.
                this.LightSourceOccurrence.SetAttribute("FX64_PointLightSource_Distribution", this.Distribution.ToString());

                InventorTransaction.End();
            }
            catch
            {
                InventorTransaction.Abort();
            }
        }

        #region Static Methods
        /// <summary>
        /// Creates a new CPointLightSource-Object from a component in an Inventor document
        /// </summary>
        /// <returns></returns>
        public static ComponentOccurrence CreatePointLightSource(string argName, FX64_PointLightSource argLightSourceDefinition,AssemblyComponentDefinition AssemblyDefinition, Matrix insertionPoint, string TemplateFileName)
        {
            string inventorFile = "";

            // The template is opened invisibly so it can be saved under the new occurrence name.
            Document Doc = FX64_Utility.InvApp.Documents.Open(TemplateFileName, false);

            // When this returns false, no occurrence is created and null is returned.
            if (!FX64_Utility.createCurrentOccurrenceName(TemplateFileName, argName, ref inventorFile)) return null;

            // Nur für API < 18: Funktioniert nicht bei API Version > 18.3 --> Datei existiert an dieser Stelle nicht 
            if (!System.IO.File.Exists(inventorFile))
            {
                try
                {
                    // SilentOperation suppresses Inventor dialogs during SaveAs. The finally block
                    // turns it back off whether the save succeeds or fails.
                    FX64_Utility.InvApp.SilentOperation = true;
                    Doc.SaveAs(inventorFile, false);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Error creating File " + inventorFile, "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return null;
                }
                finally
                {
                    FX64_Utility.InvApp.SilentOperation = false;
                }
            }

            // Closes the template with SkipSave set to true, so the template file itself is not
            // saved.
            Doc.Close(true);

            // The occurrence is placed from the saved copy, not from the template.
            ComponentOccurrence lightSourceOccurrence = AssemblyDefinition.Occurrences.Add(inventorFile, insertionPoint);

            //Document.DisplayName muss noch vor dem speichern angegeben sein, da der Part-Name sonst = TemplateName bleibt
            (lightSourceOccurrence.Definition.Document as PartDocument).DisplayName = System.IO.Path.GetFileNameWithoutExtension(inventorFile);
            (lightSourceOccurrence.Definition.Document as PartDocument).Save();

            AttributeSet currentAttributeSet = null;
            // Reuses an existing FX64_Optic_Attributes set and adds one only when the name is
            // unused, so a set with that name is never added twice.
            if (lightSourceOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                currentAttributeSet = lightSourceOccurrence.AttributeSets["FX64_Optic_Attributes"];
            else
                currentAttributeSet = lightSourceOccurrence.AttributeSets.Add("FX64_Optic_Attributes");


            if (currentAttributeSet != null)
            {
                // The GUID is generated only here. LightSourceGUID later reads it back from this
                // attribute.
                lightSourceOccurrence.SetAttribute("FX64_LightSource_GUID", Guid.NewGuid().ToString());
                lightSourceOccurrence.SetAttribute("FX64_LightSource_SpectrumName", argLightSourceDefinition.SelectedSpectrum.Name);
                lightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity", argLightSourceDefinition.SelectedLightSource.LightBeam.Intensity);
                lightSourceOccurrence.SetAttribute("FX64_LightSource_TotalRays", argLightSourceDefinition.SelectedLightSource.LightBeam.TotalRays, ValueTypeEnum.kDoubleType);
                lightSourceOccurrence.SetAttribute("FX64_PointLightSource_Distribution", argLightSourceDefinition.SelectedLightSource.Distribution.ToString());
                // These two type markers identify the occurrence as a point light source.
                lightSourceOccurrence.SetAttribute("FX64_LightSource_Type", "Point");
                lightSourceOccurrence.SetAttribute("FX64_Type", "PointLightSource");

            }

            return lightSourceOccurrence;
        }
        #endregion

        #region Subclasses
        /// <summary>
        /// Mode of Ray distribution
        /// </summary>
        public enum PointLightSourceDistribution
        {
            /// <summary>
            /// The member names are stored as attribute text. Renaming Random changes how stored
            /// values are read back.
            /// </summary>
            Random,
            Even
        }
        #endregion
    }
}
