using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace GeometryDefinitions
{
    /// <summary>
    /// Root of the model sent to the simulation; it nests parts and sub-assemblies to any depth,
    /// and only this root type carries the model-wide wavelength, spectrum, material and IES lists.
    /// </summary>
    [Serializable()]
    public class Assembly
    {
        private string _name = "";
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Starts empty rather than null so a fresh assembly serialises without a null check;
        /// nothing here fixes the array's length or layout.
        /// </summary>
        private double[] _transformation = new double[0];
        public double[] Transformation
        {
            get { return _transformation; }
            set { _transformation = value; }
        }

        /// <summary>
        /// Parts and SubAssemblies start as empty lists so the recursive checks below can loop over
        /// them without null tests; assigning null through the setter makes those loops throw.
        /// </summary>
        private List<Part> _parts = new List<Part>();
        public List<Part> Parts
        {
            get { return _parts; }
            set { _parts = value; }
        }

        /// <summary>
        /// Each sub-assembly is walked recursively by CheckLS and CheckDetector, so a sub-assembly
        /// that contains itself, directly or deeper, recurses until the stack overflows.
        /// </summary>
        private List<Assembly> _subAssemblies = new List<Assembly>();
        public List<Assembly> SubAssemblies
        {
            get { return _subAssemblies; }
            set { _subAssemblies = value; }
        }

        #region AllWavelengths
        /// <summary>
        /// All used wavelengths in sorted order at the moment, no duplicates. 
        /// </summary>
        private List<double> _allWavelengths = new List<double>();
        /// <summary>
        /// All used wavelengths in sorted order at the moment, no duplicates. 
        /// </summary>
        public List<double> AllWavelengths
        {
            get { return _allWavelengths; }
            set { _allWavelengths = value; }
        }
        #endregion

        #region AlluUsedSpectrums
        /// <summary>
        /// All spectrums defining corresponding sources, detectors or materials in the model
        /// </summary>
        private List<Spectrum> _allUsedSpectrums = new List<Spectrum>();
        /// <summary>
        /// All spectrums defining corresponding sources, detectors or materials in the model
        /// </summary>
        public List<Spectrum> AllUsedSpectrums
        {
            get { return _allUsedSpectrums; }
            set { _allUsedSpectrums = value; }
        }
        #endregion

        #region AllUsedMaterials
        /// <summary>
        /// All materials from M-Files defining corresponding features in the model
        /// </summary>
        private List<Material> _allUsedMaterials = new List<Material>();
        /// <summary>
        /// All materials from M-Files defining corresponding features in the model
        /// </summary>
        public List<Material> AllUsedMaterials
        {
            get { return _allUsedMaterials; }
            set { _allUsedMaterials = value; }
        }
        #endregion

        #region AllIesDefinitions
        /// <summary>
        /// All lamps/luminaires from ES-Documents defining spacial distribution of sources in the model
        /// </summary>
        private List<IES_Definition> _allIesDefinitions = new List<IES_Definition>();
        /// <summary>
        /// All lamps/luminaires from ES-Documents defining spacial distribution of sources in the model
        /// </summary>
        public List<IES_Definition> AllIesDefinitions
        {
            get { return _allIesDefinitions; }
            set { _allIesDefinitions = value; }
        }
        #endregion


        /// <summary>
        /// A public parameterless constructor is required by XmlSerializer to rebuild the object
        /// when reading XML.
        /// </summary>
        public Assembly()
        {

        }


        /// <summary>
        /// Check if the input model contains a source face and a detector face. It is a pre-check to determine the model can be sent to the OCL.
        /// </summary>
        /// <returns>
        /// true: This model contains a source and a detector.
        /// false: This model is missing a source or a detector.
        /// </returns>
        public bool IsValidForOCL()
        {
            // Both searches must succeed; the detector search only runs if a light source was
            // found, so a model without a source returns false without walking the tree a second
            // time.
            return CheckLS(this) && CheckDetector(this);
        }


        /// <summary>
        /// A recursive method to check the existence of any light source face in all parts and subassemblies
        /// i.e. the presence of the property OpticalProperties.LightSource
        /// </summary>
        /// <param name="asm"></param>
        /// <returns>
        /// true: light source face exists
        /// false: there is no light source face in this assembly
        /// </returns>
        private bool CheckLS(Assembly asm)
        {
            // Parts at this level are searched before any sub-assembly, so a match near the root
            // returns early without descending further.
            foreach (var part in asm.Parts)
            {
                // A face counts only when OpticalProperties is set and its LightSource is
                // non-null; a face whose OpticalProperties is null is skipped rather than
                // dereferenced. A part whose Faces list has been set to null throws here.
                if (part.Faces.Any(face => face.OpticalProperties != null && face.OpticalProperties.LightSource != null))
                {
                    return true;
                }
            }

            foreach (var subAsm in asm.SubAssemblies)
            {
                // Depth-first: the first sub-assembly holding a source ends the search, and the
                // remaining siblings are never visited.
                if (CheckLS(subAsm)) return true;
            }

            // An assembly with no parts and no sub-assemblies reaches this line and counts as
            // having no source.
            return false;
        }


        /// <summary>
        /// A recursive method to check the existence of any detector face in all parts and subassemblies
        /// i.e. the presence of the property OpticalProperties.Detector
        /// </summary>
        /// <param name="asm"></param>
        /// <returns>
        /// true: at least one detector face exists
        /// false: there is no detector face in this assembly
        /// </returns>
        private bool CheckDetector(Assembly asm)
        {
            foreach (var part in asm.Parts)
            {
                // Same rule as the source search, with Detector in place of LightSource: a face
                // only counts when both OpticalProperties and Detector are non-null.
                if (part.Faces.Any(face => face.OpticalProperties != null && face.OpticalProperties.Detector != null))
                {
                    return true;
                }
            }

            foreach (var subAsm in asm.SubAssemblies)
            {
                if (CheckDetector(subAsm)) return true;
            }

            // An empty assembly counts as having no detector, so IsValidForOCL returns false for
            // it.
            return false;
        }

    }



}
