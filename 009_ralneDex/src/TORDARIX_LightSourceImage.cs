/*
 * Image-based light source that keeps its settings as attributes on an Inventor part occurrence.
 * The constructor reads them through InitializeFromOccurrence. That method locates the
 * attribute-tagged image face, loads the image file referenced by the part's "ImageLightsource"
 * sketch, and reads intensity, deviation angles, ray multiplier and distribution type with
 * defaults for missing values. SaveDataToOccurrence writes the dialog's values back inside one
 * Inventor transaction, storing the distribution type as a string that InitializeFromOccurrence
 * maps back to the enum. The CPU simulation members only show a warning: GetRays returns null,
 * InitializeBeam returns false and LightBeam yields null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RayTracerOpenCL;
using Inventor;


namespace ralneDex
{
    public class TORDARIX_LightSourceImage : TORDARIX_ILightSource
    {
        /// <summary>
        /// Number of rays per source unit. It is stored as a double attribute and truncated to int
        /// when read.
        /// </summary>
        private int _iRayMultiplier = 1;
        private string _imagePath = "";
        private ComponentOccurrence _lightSourceOccurrence = null;
        private System.Drawing.Image _image;
        private string _lightSourceGUID = "";
        /// <summary>
        /// Starts true. This class sets it only through the property.
        /// </summary>
        private bool _bIntensityInWatt= true;
        private RayTracerOpenCL.oclLightDistributionType dirType = RayTracerOpenCL.oclLightDistributionType.oclLightDistribution_Lambertian;
        private double _dDeviationX;
        private double _dDeviationY;
        private double _dIntensity;
        private FaceProxy _imageFace = null;

        public TORDARIX_LightSourceImage(ComponentOccurrence inventorOccurrence)
        {
            InitializeFromOccurrence(inventorOccurrence);
        }

        public void SaveDataToOccurrence(Controls.frmImageLightSource dlg)
        {
            // Wrapping every SetAttribute call in one transaction makes the save a single undo
            // step. End commits it, and Abort in the catch discards any partial writes without
            // rethrowing.
            var trans = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(TORDARIX_Utility.InvApp.ActiveDocument, "LS Save Attributes");
            try
            {
                _lightSourceOccurrence.SetAttribute("TORDARIX_LightSource_Intensity"          , dlg.numIntensityWatt.Value, ValueTypeEnum.kDoubleType);
                _lightSourceOccurrence.SetAttribute("TORDARIX_LightSource_DeviationX"          , dlg.numAngleX.Value      , ValueTypeEnum.kDoubleType);
                _lightSourceOccurrence.SetAttribute("TORDARIX_LightSource_DeviationY"          , dlg.numAngleY.Value      , ValueTypeEnum.kDoubleType);
                // The distribution type is saved as a string. If none of the three radio buttons
                // is checked, the stored type is left unchanged.
                if (dlg.radLambertian.Checked)      _lightSourceOccurrence.SetAttribute("TORDARIX_LightSource_DirType"              , "LAMBERTIAN"                     , ValueTypeEnum.kStringType);
                else if (dlg.radIsotropic.Checked)  _lightSourceOccurrence.SetAttribute("TORDARIX_LightSource_DirType"              , "ISOTROPIC"                      , ValueTypeEnum.kStringType);
                else if (dlg.radGaussian.Checked)   _lightSourceOccurrence.SetAttribute("TORDARIX_LightSource_DirType"              , "GAUSSIAN"                       , ValueTypeEnum.kStringType);
                // The multiplier is saved as a double even though it is used as an int, so it
                // reads back through the (int) cast in InitializeFromOccurrence.
                _lightSourceOccurrence.SetAttribute("TORDARIX_LightSource_RayMultiplier"       , dlg.numRayMultiplier.Value , ValueTypeEnum.kDoubleType);
                trans.End();
            }
            catch 
            {
                trans.Abort();
            }
        }

        public void InitializeFromOccurrence(ComponentOccurrence sourceOccurrence)
        {
            // The occurrence must be set first because the attribute reads below go through
            // LightSourceOccurrence.
            LightSourceOccurrence = sourceOccurrence;
            // GetImageFace throws when no face is tagged, and this runs outside any try, so the
            // constructor fails for such occurrences.
            ImageFace = GetImageFace(sourceOccurrence);
            // get image
            try { ImagePath = ((PartComponentDefinition)sourceOccurrence.Definition).Sketches["ImageLightsource"].SketchImages["SourceImage"].ReferencedFileDescriptor.FileDescriptor.FullFileName; }
            catch { }
            //*********** Attributes***************** 
            _lightSourceGUID = LightSourceOccurrence.GetAttribute<string>("TORDARIX_LightSource_GUID"            , defaultValue: "");
            // Missing attributes fall back to intensity 100, zero deviation and multiplier 1. The
            // setter at the ImagePath call above loads the file, and failures there are swallowed,
            // leaving ImagePath empty and Image null.
            Intensity        = LightSourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_Intensity"       , defaultValue:100);
            DeviationAngleX  = LightSourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_DeviationX"      , defaultValue: 0);
            DeviationAngleY  = LightSourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_DeviationY"      , defaultValue: 0);
            // The cast truncates toward zero: a stored 2.9 becomes 2.
            _iRayMultiplier  = (int)LightSourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_RayMultiplier", defaultValue:1);
            // lightsource type - only too keep compatibility with newer LightSource versions, converting real ENUM into string and cast back into ENUM in this function
            var distType = LightSourceOccurrence.GetAttribute<string>("TORDARIX_LightSource_DirType");
            // A missing attribute and any unrecognized string both end up Lambertian. "LAMBERTIAN"
            // itself is handled by the default branch.
            if (distType == null) DirType = RayTracerOpenCL.oclLightDistributionType.oclLightDistribution_Lambertian;
            else
            {
                switch(distType)
                {
                    case "ISOTROPIC":
                        DirType = RayTracerOpenCL.oclLightDistributionType.oclLightDistribution_Isotropic;
                        break;
                    case "GAUSSIAN":
                        DirType = RayTracerOpenCL.oclLightDistributionType.oclLightDistribution_Gaussian;
                        break;
                    default:
                        DirType = RayTracerOpenCL.oclLightDistributionType.oclLightDistribution_Lambertian;
                        break;
                }
            }
        }

        public int RayMultiplier
        {
            get { return _iRayMultiplier; }
            set { _iRayMultiplier = value;}
        }

        public System.Drawing.Image Image
        {
            get { return _image; }
            set { _image = value;}
        }

        public string ImagePath
        {
            get { return _imagePath; }
            set { 
                _imagePath = value;
                // Setting the path loads the file at once, so a missing or unreadable file makes
                // the setter throw.
                Image = System.Drawing.Image.FromFile(_imagePath);
                }
        }


        public double DeviationAngleX
        {
            get { return _dDeviationX; }
            set { _dDeviationX = value;}
        }

        public double DeviationAngleY
        {
            get { return _dDeviationY; }
            set { _dDeviationY = value;}
        }

        public double Intensity
        {
            get { return _dIntensity; }
            set { _dIntensity = value;}
        }

        public ComponentOccurrence LightSourceOccurrence
        {
            get { return _lightSourceOccurrence; }
            set { _lightSourceOccurrence = value;}
        }

        public string LightSourceGUID
        {
            get { 
                // On every read, the GUID is taken from the "TORDARIX_Optic_Attributes" set. If
                // anything in that lookup fails, a fresh random GUID is returned, so each call can
                // give a different value and nothing is written back.
                try { _lightSourceGUID = LightSourceOccurrence.AttributeSets["TORDARIX_Optic_Attributes"]["TORDARIX_LightSource_GUID"].Value.ToString(); }
                catch {_lightSourceGUID = Guid.NewGuid().ToString();}
                return _lightSourceGUID; }
        }
        public bool bIntensityInWatt
        {
            get { return _bIntensityInWatt; }
            set { _bIntensityInWatt = value;}
        }

        public RayTracerOpenCL.oclLightDistributionType DirType
        {
            get { return dirType; }
            set { dirType = value;}
        }


        // Methods
        override public string ToString()
        {
            return _lightSourceOccurrence.Name;
        }


        public FaceProxy ImageFace
        {
            get { return _imageFace; }
            set { _imageFace = value;}
        }

        public static FaceProxy GetImageFace(ComponentOccurrence argLightSourceOccurrence)
        {
            // Returns the first face of the first surface body whose optic attribute set contains
            // a "TORDARIX_LightSource_ImageFace" attribute. First throws when no face has it.
            return argLightSourceOccurrence.SurfaceBodies[1].Faces.OfType<FaceProxy>().First(fp => fp.AttributeSets.NameIsUsed["TORDARIX_Optic_Attributes"] && fp.AttributeSets["TORDARIX_Optic_Attributes"].NameIsUsed["TORDARIX_LightSource_ImageFace"]);
        }


        public static void RemoveLightSourceAttributesFromOccurrence(ComponentOccurrence LightSourceOccurrence)
        {
             // Only warns. The occurrence's attributes are left in place.
             MessageBox.Show("Delete Attributes is not implemented for Image Lightsource.", "TORDARIX LambdaSpect Image Lightsource", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public List<TORDARIX_LightRay> GetRays(TORDARIX_ILightSource argSrc, TORDARIX_LightSimSettings argSettings, Process CalculationStopper = null)
        {
            // Callers receive null instead of a ray list.
            MessageBox.Show("Image Lightsource is not implemented for CPU simulation!", "TORDARIX LambdaSpect Image Lightsource", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }

        public TORDARIX_Beam LightBeam
        {
            // There is no beam: the getter always returns null and the setter discards its value.
            get { return null; }
            set {return;}
        }
        public bool InitializeBeam(TORDARIX_LightSimClass caller)
        {
            var text = "Image Lightsource is not implemented for CPU simulation!";
            // The message switches to German when the program language is "Deutsch". Returning
            // false reports to the caller that no beam was set up.
            if (TORDARIX_Utility.Language == "Deutsch") text = "Bild Lichtquellen sind für CPU Simulation nicht implementiert";
            MessageBox.Show(text, "TORDARIX LambdaSpect Image Lightsource", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

    }
}
