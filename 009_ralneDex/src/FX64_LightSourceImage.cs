/*
 * Builds an image-based light source from an Inventor component occurrence and writes its settings
 * back to that occurrence. InitializeFromOccurrence reads the face tagged in the
 * FX64_Optic_Attributes set, the file behind the sketch image and the stored intensity, deviation
 * angles, ray multiplier and distribution type. SaveDataToOccurrence writes the dialog values
 * under the same attribute names, so a later InitializeFromOccurrence reads back what was saved.
 * The properties hold the loaded values in memory; only SaveDataToOccurrence persists them.
 */
using RayTracerOpenCL;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex
{
    public class FX64_LightSourceImage : FX64_ILightSource
    {
        private Inventor.ComponentOccurrence _lightSourceOccurrence;
        private Inventor.FaceProxy _imageFace;        
        private int _iRayMultiplier = 1;
        private string _imagePath = "";
        private string _lightSourceGUID = "";        
        private bool _bIntensityInWatt = true;

        /// <summary>
        /// Starting distribution; InitializeFromOccurrence overwrites it through DirType on every
        /// call.
        /// </summary>
        oclLightDistributionType dirType = oclLightDistributionType.LAMBERTIAN;
        /// <summary>
        /// All state comes from the occurrence, and an exception from GetImageFace passes out of
        /// the constructor because that call is outside the try block.
        /// </summary>
        public FX64_LightSourceImage(Inventor.ComponentOccurrence inventorOccurrence)
        {
            InitializeFromOccurrence(inventorOccurrence);
        }
        public void SaveDataToOccurrence(Controls.frmImageLightSource dlg)
        {
            // One Inventor transaction groups every SetAttribute call: End commits them together,
            // and Abort in the catch discards writes already made when a later one fails.
            Inventor.Transaction LightSourceTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");

            try
            {
                _lightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity", dlg.numIntensityWatt.Value, Inventor.ValueTypeEnum.kDoubleType);
                _lightSourceOccurrence.SetAttribute("FX64_LightSource_DeviationX", dlg.numAngleX.Value, Inventor.ValueTypeEnum.kDoubleType);
                _lightSourceOccurrence.SetAttribute("FX64_LightSource_DeviationY", dlg.numAngleY.Value, Inventor.ValueTypeEnum.kDoubleType);

                // At most one distribution attribute is written; if no radio button is checked,
                // the previously stored value stays in place.
                if (dlg.radLambertian.Checked)
                {
                    _lightSourceOccurrence.SetAttribute("FX64_LightSource_DirType", "LAMBERTIAN", Inventor.ValueTypeEnum.kStringType);
                }
                else if (dlg.radIsotropic.Checked)
                {
                    _lightSourceOccurrence.SetAttribute("FX64_LightSource_DirType", "ISOTROPIC", Inventor.ValueTypeEnum.kStringType);
                }
                else if (dlg.radGaussian.Checked)
                {
                    _lightSourceOccurrence.SetAttribute("FX64_LightSource_DirType", "GAUSSIAN", Inventor.ValueTypeEnum.kStringType);
                }
                
                // Stored as a double; InitializeFromOccurrence casts it back to int, so any
                // fractional part is dropped.
                _lightSourceOccurrence.SetAttribute("FX64_LightSource_RayMultiplier", dlg.numRayMultiplier.Value, Inventor.ValueTypeEnum.kDoubleType);

                LightSourceTransaction.End();
            }
            catch(Exception e)
            {
                FX64_Utility.LogException(e);
                LightSourceTransaction.Abort();
            }
        }
        /// <summary>
        /// Can be called again on an existing instance; every property is reassigned from the given
        /// occurrence.
        /// </summary>
        public void InitializeFromOccurrence(Inventor.ComponentOccurrence sourceOccurrence)
        {
            LightSourceOccurrence = sourceOccurrence;
            // An occurrence without a tagged image face throws here, before any attribute is read.
            ImageFace = GetImageFace(sourceOccurrence);

            try
            {
                //see here : https://forums.autodesk.com/t5/inventor-custom-development-forum/get-empty-sketch-image-by-vb-net-code/td-p/8319177
                Inventor.PartComponentDefinition pcd = sourceOccurrence.Definition as Inventor.PartComponentDefinition;
                // If the definition is not a part, pcd is null and this lookup throws. That, a
                // missing sketch or image name, and a failed file load are all caught and logged,
                // leaving the earlier Image in place.
                Inventor.PlanarSketch sk = (Inventor.PlanarSketch)(pcd.Sketches["ImageLightsource"]);
                Inventor.SketchImage si = sk.SketchImages["SourceImage"];
                Inventor.DocumentDescriptor dd = si.ReferencedFileDescriptor;
                string fpath = dd.FileDescriptor.FullFileName;
                ImagePath = fpath;
            }
            catch(Exception e)
            {
                FX64_Utility.LogException(e);
            }

            // Cached here, but the LightSourceGUID getter rereads the attribute set on every
            // access.
            _lightSourceGUID = LightSourceOccurrence.GetAttribute("FX64_LightSource_GUID", "");
            
            Intensity = LightSourceOccurrence.GetAttribute("FX64_LightSource_Intensity", 100.0);
            DeviationAngleX = LightSourceOccurrence.GetAttribute("FX64_LightSource_DeviationX", 0.0);
            DeviationAngleY = LightSourceOccurrence.GetAttribute("FX64_LightSource_DeviationY", 0.0);
            // The cast truncates toward zero, e.g. 2.9 becomes 2.
            _iRayMultiplier = (int)LightSourceOccurrence.GetAttribute("FX64_LightSource_RayMultiplier", 1.0);

            var lightDirectionType = LightSourceOccurrence.GetAttribute<string>("FX64_LightSource_DirType" );
            // Any value other than ISOTROPIC or GAUSSIAN, null included, maps to LAMBERTIAN, the
            // same as the field's starting value.
            switch (lightDirectionType )
            {
                case "ISOTROPIC":
                    DirType = oclLightDistributionType.ISOTROPIC;
                    break;
                case "GAUSSIAN":
                    DirType = oclLightDistributionType.GAUSSIAN;
                    break;
                default:
                    DirType = oclLightDistributionType.LAMBERTIAN;
                    break;
            }
        }

        public int RayMultiplier 
        {
            get
            {
                return _iRayMultiplier;
            }
            set 
            {
                _iRayMultiplier = value;
            }
        }
        public Image Image { get; set; }
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                // The path is assigned before loading, so if Image.FromFile throws, the new path
                // is kept while Image still holds the previous bitmap.
                _imagePath = value;
                Image = Image.FromFile(_imagePath);
            }
        }
        public double DeviationAngleX { get; set; }
        public double DeviationAngleY { get; set; }
        public double Intensity { get; set; }
        public Inventor.ComponentOccurrence LightSourceOccurrence
        {
            get => _lightSourceOccurrence;
            set => _lightSourceOccurrence = value;
        }
        public string LightSourceGUID
        {
            get
            {
                 try
                 {
                     // The indexers throw when the attribute set or the attribute is absent, which
                     // leads to the catch below.
                     _lightSourceGUID = LightSourceOccurrence.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_GUID"].Value.ToString();
                 }
                 catch(Exception e)
                 {
                     FX64_Utility.LogException(e);
                     // This fallback is random and is only cached in the field, not written to the
                     // occurrence, so each failing read returns a different value.
                     _lightSourceGUID = Guid.NewGuid().ToString();
                 }
                return _lightSourceGUID;
            }
        }
        public bool bIntensityInWatt
        {
            get => _bIntensityInWatt;
            set => _bIntensityInWatt = value;
        }

        public oclLightDistributionType DirType
        {
            get => dirType;
            set => dirType = value;
        }
        public override string ToString()
        {
            // Throws if no occurrence has been assigned.
            return   _lightSourceOccurrence.Name;
        }
        public Inventor.FaceProxy ImageFace 
        {
            get => _imageFace;
            set => _imageFace = value;
        }

        public static Inventor.FaceProxy GetImageFace(Inventor.ComponentOccurrence argLightSourceOccurrence)
        {
            // Inventor collections are indexed from 1, so this scans the occurrence's first body.
            // NameIsUsed is checked before the set is indexed, so faces without the set are
            // skipped instead of throwing.
            IEnumerable<Inventor.FaceProxy> imageFaces = from fp in argLightSourceOccurrence.SurfaceBodies[1].Faces.OfType<Inventor.FaceProxy>()
                                                         where fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] && fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_ImageFace"]
                                              select fp;
            // First throws InvalidOperationException when no face carries the
            // FX64_LightSource_ImageFace attribute; if several faces do, the first in enumeration
            // order is used.
            return imageFaces.First<Inventor.FaceProxy>();
        }
        public static void RemoveLightSourceAttributesFromOccurrence(Inventor.ComponentOccurrence LightSourceOccurrence)
        {
            MessageBox.Show(Lang.Tr("Delete Attributes is not implemented for Image Lightsource."), "FX64 LambdaSpect Image Lightsource", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings, System.Diagnostics.Process CalculationStopper=null)
        {
            MessageBox.Show(Lang.Tr("Image Lightsource is not implemented for CPU simulation!"), "FX64 LambdaSpect Image Lightsource", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return null;
        }

        #region ILightSource implementation
        public FX64_Beam LightBeam { get => null; set { } }
        public bool InitializeBeam(FX64_LightSimClass caller)
        {
            string message = "Image Lightsource is not implemented for CPU simulation!";
            if(FX64_Utility.Language == "Deutsch")
            {
                message = "Bild Lichtquellen sind für CPU Simulation nicht implementiert";
            }
            MessageBox.Show(message, Lang.Tr("FX64 LambdaSpect Image Lightsource"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }


        #endregion

    }
}
