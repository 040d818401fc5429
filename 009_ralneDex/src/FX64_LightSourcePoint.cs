/*
 * Models a point light source placed in an Inventor assembly as a component occurrence. It reads
 * its beam and distribution back from that occurrence and writes the same settings to it inside an
 * Inventor transaction. GetRays emits rays that start at the occurrence's translation and point in
 * uniformly random directions. The static CreatePointLightSource turns a template part into a
 * saved part file, places it, and tags it with the attributes the class reads later.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ralneDex
{
    [Serializable]
    public class FX64_LightSourcePoint : FX64_ILightSource
    {
        #region Backing fields
        private PointLightSourceDistribution _distribution;
        private FX64_Beam _lightBeam;
        private ComponentOccurrence _lightSourceOccurrence;

        #endregion
        /// <summary>
        /// Cached copy of the GUID, overwritten each time LightSourceGUID is read and passed to the
        /// fallback beam in InitializeFromOccurrence.
        /// </summary>
        private string _lightSourceGUID = "";
        /// <summary>
        /// Leaves LightSourceOccurrence null, so ToString and SaveDataToOccurrence need an
        /// occurrence assigned before they are used.
        /// </summary>
        public FX64_LightSourcePoint()
        {
            // Need a Beam
            _lightBeam = new FX64_Beam();
        }
        /// <summary>
        /// Unlike the parameterless constructor, this one creates no default beam, so LightBeam
        /// comes only from InitializeFromOccurrence.
        /// </summary>
        public FX64_LightSourcePoint(ComponentOccurrence inventorOccurrence)
        {
            InitializeFromOccurrence(inventorOccurrence);
        }
        public void InitializeFromOccurrence(ComponentOccurrence sourceOccurrence)
        {
            // The occurrence is stored before the try block, so it stays assigned even when
            // reading the beam or the distribution fails.
            LightSourceOccurrence = sourceOccurrence;
            try
            {
                LightBeam = new FX64_Beam(sourceOccurrence);
                // Only a stored value exactly equal to "Random" selects Random; any other text
                // selects Even.
                Distribution = sourceOccurrence.GetAttribute("FX64_PointLightSource_Distribution", "Random") == "Random" ?
                PointLightSourceDistribution.Random :
                PointLightSourceDistribution.Even;
            }
            catch (Exception exc)
            {
                FX64_Utility.LogException(exc);
                try
                {
                    // Fallback beam built from the first entry of FX64_Utility.Spectrums and the
                    // cached GUID field; if this also throws, the error is logged and LightBeam
                    // keeps its previous value.
                    LightBeam = new FX64_Beam(FX64_Utility.Spectrums[0], _lightSourceGUID);
                }
                catch (Exception exc2) { FX64_Utility.LogException(exc2); }

            }
        }
        public override string ToString()
        {
            // Reads the occurrence name directly, so LightSourceOccurrence must be set first.
            return _lightSourceOccurrence.Name;
        }

        public ComponentOccurrence LightSourceOccurrence
        {
            get { return _lightSourceOccurrence; }
            set { _lightSourceOccurrence = value; }
        }

        public string LightSourceGUID
        {
            get
            {
                try
                {
                    // The GUID is read from the occurrence's "FX64_Optic_Attributes" set on every
                    // access, not cached once.
                    _lightSourceGUID = LightSourceOccurrence.AttributeSets["FX64_Optic_Attributes"]
                    ["FX64_LightSource_GUID"].Value.ToString();
                }
                catch (Exception exc)
                {
                    FX64_Utility.LogException(exc);
                    FX64_Utility.Log("Exception in FX64_LightSourceIES > public string LightSourceGUID get");
                    // The generated GUID is not written back to the occurrence, so each failing
                    // read returns a different value.
                    _lightSourceGUID = Guid.NewGuid().ToString();
                }
                return _lightSourceGUID;
            }
        }

        #region Conventional LightSource Properties
        public PointLightSourceDistribution Distribution
        {
            get { return _distribution; }
            set { _distribution = value; }
        }
        public FX64_Beam LightBeam
        {
            get { return _lightBeam; }
            set { _lightBeam = value; }
        }

        #endregion
        #region Conventional Light Source Methods
        /// <summary>
        /// run an initialization of the intern light beam.
        /// </summary>
        /// <param name="caller"> Calling thread holding the retrieved settings</param>
        /// <returns></returns>
        public bool InitializeBeam(FX64_LightSimClass caller)
        {
            // Returns true without using caller or changing the beam.
            return true;
        }
        /// <summary>
        /// The ray count and distribution come from this instance, while the origin and the beam
        /// each ray is built from come from argSrc.
        /// </summary>
        public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc,
           FX64_LightSimSettings argSettings, Process CalculationStopper = null)
        {
            List<FX64_LightRay> listBeamRays = new List<FX64_LightRay>();
            FX64_LightRay beamRay;

            double nRays = this.LightBeam.TotalRays;

            double dblPhi = 0;
            double dblThi = 0;
            double[] source_origin = new double[0];

            // GetVectorData fills the array with the occurrence's translation, which becomes the
            // starting vertex of every ray.
            argSrc.LightSourceOccurrence.Transformation.Translation.GetVectorData(ref source_origin);
            List<double[]> directionVectors = new List<double[]>();
            if (Distribution == PointLightSourceDistribution.Random)
            {
                System.Random rand = new System.Random();
                for (int i = 0; i < nRays; i++)
                {
                    // Phi is uniform in [0, 2π) and theta = acos(2u − 1) with u uniform, which
                    // spreads directions evenly over the sphere. For example, draws of 0.25 and
                    // 0.5 give phi = π/2 and theta = π/2.
                    dblPhi = 2 * Math.PI * rand.NextDouble();
                    dblThi = Math.Acos((2 * rand.NextDouble() - 1));
                    // Since sin²θ(sin²φ + cos²φ) + cos²θ = 1, each vector has unit length. The
                    // example angles π/2 and π/2 give (1, 0, 0).
                    directionVectors.Add(new double[] { Math.Sin(dblPhi) * Math.Sin(dblThi), 
                        Math.Sin(dblThi) * Math.Cos(dblPhi),
                        Math.Cos(dblThi) });
                }
                foreach (var rayDirection in directionVectors)
                {
                    //initalize starting ray
                    beamRay = new FX64_LightRay(argSrc.LightBeam);
                    beamRay.Direction = rayDirection;
                    // The source origin is the first vertex of every ray, and each ray takes its
                    // direction from the list built above.
                    beamRay.Vertices.Add(source_origin);
                    // Add ray to beam
                    listBeamRays.Add(beamRay);
                }
            }
            else if (Distribution == PointLightSourceDistribution.Even)
            {
                // The Even distribution returns null instead of a list, so callers must check the
                // result for null.
                return null;
            }
            else
            {
                return null;
            }
            return listBeamRays;
        }

        public void SaveDataToOccurrence()
        {
            // Groups the four attribute writes into one transaction on the active document, named
            // "LS Save Attributes".
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");
            try
            {
                LightSourceOccurrence.SetAttribute("FX64_LightSource_SpectrumName", LightBeam.InitialSpectrum.Name);
                LightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity", LightBeam.Intensity);
                LightSourceOccurrence.SetAttribute("FX64_LightSource_NumberOfPoints", LightBeam.TotalRays);
                LightSourceOccurrence.SetAttribute("FX64_PointLightSource_Distribution", Distribution.ToString());
                // End commits all four writes together, and is reached only if none of them threw.
                trans.End();
            }
            catch (Exception exc)
            {
                FX64_Utility.LogException(exc);
                // On failure the transaction is aborted after logging.
                trans.Abort();
            }

        }

        /// <summary>
        /// Copies the template to a per-name part file, places it in the assembly at
        /// insertionPoint, and returns the new occurrence. Returns null when no file name can be
        /// derived or when saving the file fails.
        /// </summary>
        public static ComponentOccurrence CreatePointLightSource(string argName,
            FX64_PointLightSource argLightSourceDefinition,
            AssemblyComponentDefinition AssemblyDefinition,
            Matrix insertionPoint,
            string TemplateFileName)
        {
            #region File Crafting

            // Create path and name for the ray source part document
            Document RaySourceDocument = FX64_Utility.InvApp.Documents.Open(TemplateFileName, false);
            string CurrentOccurrenceName = "";
            // createCurrentOccurrenceName writes the target path into CurrentOccurrenceName and
            // reports whether it succeeded.
            if (!FX64_Utility.createCurrentOccurrenceName(TemplateFileName, argName, ref CurrentOccurrenceName))
            {
                return null;
            }
            // If the target file already exists, it is reused as is and the template is not saved
            // over it.
            if (!File.Exists(CurrentOccurrenceName))
            {
                try
                {
                    // SilentOperation suppresses Inventor dialogs during SaveAs.
                    FX64_Utility.InvApp.SilentOperation = true;
                    RaySourceDocument.SaveAs(CurrentOccurrenceName, false);
                }
                catch (Exception _exc)
                {
                    FX64_Utility.LogException(_exc);
                    MessageBox.Show(Lang.Tr("Error creating File ") + CurrentOccurrenceName, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                finally
                {
                    // Reset in finally, so SilentOperation is turned off even when SaveAs throws.
                    FX64_Utility.InvApp.SilentOperation = false;
                }
            }
            // Close(true) skips saving, so the template file itself stays unchanged.
            RaySourceDocument.Close(true);

            #endregion
            #region Occurrence Crafting
            // Places the saved part file, not the template, at insertionPoint.
            ComponentOccurrence RaySourceOccurrence = AssemblyDefinition.Occurrences.Add(
                CurrentOccurrenceName, insertionPoint);

            (RaySourceOccurrence.Definition.Document as PartDocument).DisplayName = Path.GetFileNameWithoutExtension(CurrentOccurrenceName);
            (RaySourceOccurrence.Definition.Document as PartDocument).Save();

            // Place attributes on the ray source part document

            AttributeSet AttributeSets;
            // Reuses an existing "FX64_Optic_Attributes" set, so a placement does not fail on a
            // set the part already carries.
            if (RaySourceOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
            {
                AttributeSets = RaySourceOccurrence.AttributeSets["FX64_Optic_Attributes"];
            }
            else
            {
                AttributeSets = RaySourceOccurrence.AttributeSets.Add("FX64_Optic_Attributes");
            }
            if (AttributeSets != null)
            {
                // Each call writes a new random GUID, so two placements of the same file get
                // different GUIDs.
                RaySourceOccurrence.SetAttribute("FX64_LightSource_GUID", Guid.NewGuid().ToString());
                RaySourceOccurrence.SetAttribute("FX64_LightSource_SpectrumName", argLightSourceDefinition.SelectedSpectrum.Name);
                RaySourceOccurrence.SetAttribute("FX64_LightSource_Intensity", argLightSourceDefinition.SelectedLightSource.LightBeam.Intensity);
                RaySourceOccurrence.SetAttribute("FX64_LightSource_NumberOfPoints", argLightSourceDefinition.SelectedLightSource.LightBeam.TotalRays);
                RaySourceOccurrence.SetAttribute("FX64_PointLightSource_Distribution", argLightSourceDefinition.SelectedLightSource.Distribution.ToString());
                // Type tags written alongside the beam settings; the distribution text matches the
                // check in InitializeFromOccurrence.
                RaySourceOccurrence.SetAttribute("FX64_LightSource_Type", "Point");
                RaySourceOccurrence.SetAttribute("FX64_Type", "PointLightSource");
                
            }
            return RaySourceOccurrence;
            #endregion
        }
        /// <summary>
        /// Stored on the occurrence as its name through ToString, and parsed back in
        /// InitializeFromOccurrence.
        /// </summary>
        public enum PointLightSourceDistribution
        {
            Random,
            Even,
        }
        #endregion
    }
}
