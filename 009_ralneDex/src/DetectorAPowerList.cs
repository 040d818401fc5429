using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using ralneDex.FX64_InventorTypeWrapper;

namespace ralneDex
{
    /// <summary>
    /// Detector Object Class for Storing Detectors that are made.
    /// </summary>
    [Serializable()]
    public class FX64_DetectorClass
    {
        #region Detector Variable Assignments
        /// <summary>
        /// Inventor Underlying Face Proxy
        /// </summary>
        private FX64_FaceProxy _detectorFace = null;
        
        /// <summary>
        /// Detector Name
        /// </summary>
        private string _detectorName = "";
        
        /// <summary>
        /// Unique Detector ID
        /// </summary>
        private string _detectorID = "";

        /// <summary>
        /// Graphics is Current
        /// </summary>
        private bool _clientGraphicsIsCurrent = false;

        /// <summary>
        /// If any of the client graphics are current
        /// </summary>
        public bool ClientGraphicsIsCurrent
        {
            get
            {
                return _clientGraphicsIsCurrent;
            }
            set
            {
                _clientGraphicsIsCurrent = value;
            }
        }

        /// <summary>
        /// Unique Detector ID
        /// </summary>
        public string DetectorID
        {
            get
            {
                return _detectorID; //Return this Detectors Unique ID #
            }
        }
        /// <summary>
        /// Face Proxy Object, Inventor Interface
        /// </summary>
        public FX64_FaceProxy DetectorFace
        {
            get
            {
                return _detectorFace;
            }
            set
            {
                _detectorFace = value;
            }
        }
        /// <summary>
        /// Returns the detector name
        /// </summary>
        public string DetectorName
        {
            get
            {
                return _detectorName;
            }
            set
            {
                _detectorName = value;
            }
        }
        #endregion

        /// <summary>
        /// Constructor for Creating a new Detector
        /// </summary>
        /// <param name="argDetectorFace">The Inventor Surface on which the Detector is beling placed</param>
        /// <param name="argDetectorName">The Name to append to the Detector object</param>
        /// <param name="argID">Unique detector identification number</param>
        public FX64_DetectorClass(FaceProxy argDetectorFace, string argDetectorName, string argID)
        {
            // Wrapping the face computes its reference key and context at once, so an active
            // document is needed here, and a null face throws instead of giving an empty detector.
            this.DetectorFace = new FX64_FaceProxy(argDetectorFace);
            this.DetectorName = argDetectorName;
            // Written to the field because DetectorID has no setter; this value is what
            // DetectorHits compares against each sub-ray's DetectorFaceGUID.
            this._detectorID = argID;
        }


        //------Serializing Constructor----------//
        /// <summary>
        /// Default Constructor for Serialization and deserialization of the FX64_DetectorClass
        /// </summary>
        public FX64_DetectorClass()
        {

        }
        /// <summary>
        /// Removes the attribute record of information.
        /// </summary>
        public void DeleteAttribute()
        {
            // Each attribute is removed in its own try block, so a missing name attribute does not
            // stop the GUID attribute from being removed. Any failure, including a null face or a
            // missing attribute set, is ignored.
            try
            {
                DetectorFace.InventorFaceProxy.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_Name"].Delete();
            }
            catch
            {

            }
            try
            {
                DetectorFace.InventorFaceProxy.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_GUID"].Delete();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the Name of the detector when the object is converted to a string
        /// </summary>
        /// <returns>Returns the name of the detector when converted to a string.</returns>
        public override string ToString()
        {
            return _detectorName;
        }


    }

    /// <summary>
    /// Detector Object Class for Storing Detectors that are made.
    /// </summary>
    [Serializable()]
    public class FX64_DetectorData
    {
        /// <summary>
        /// Detector Object
        /// </summary>
        private FX64_DetectorClass _detectorObject = null;
        /// <summary>
        /// List of the Rays that this detector saved
        /// </summary>
        private List<FX64_LightRay> _detectedRays = new List<FX64_LightRay>();

        /// <summary>
        /// Gets/Sets the detector object storing all the information about the detector itself
        /// </summary>
        public FX64_DetectorClass DetectorObject
        {
            get
            {
                return _detectorObject;
            }
            set
            {
                _detectorObject = value;
            }
        }
        /// <summary>
        /// Gets and Sets the List of Detected Rays saved by this detector.
        /// </summary>
        public List<FX64_LightRay> DetectedRays
        {
            get
            {
                return _detectedRays;
            }
            set
            {
                _detectedRays = value;
            }
        }
        /// <summary>
        /// Constructor for Creating a new Detector
        /// </summary>
        /// <param name="DetectorObject">The detector these rays belong to</param>
        /// <param name="DetectedRays">The rays saved by the detector</param>
        public FX64_DetectorData(FX64_DetectorClass DetectorObject, List<FX64_LightRay> DetectedRays)
        {
            this.DetectorObject = DetectorObject;
            this.DetectedRays = DetectedRays;
        }
        //------Serializing Constructor----------//
        /// <summary>
        /// Default Constructor for Serialization and deserialization of the FX64_DetectorClass
        /// </summary>
        public FX64_DetectorData()
        {

        }
        /// <summary>
        /// Gets/Rerieves the DetectorHits object containing all of the.
        /// </summary>
        public DetectorHits DetectorHits
        {
            get
            {
                // A fresh collection is built on every read, so changes to the returned object are
                // not kept on this detector.
                DetectorHits hits = new DetectorHits();
                foreach (FX64_LightRay r in this.DetectedRays)
                {
                    // Only sub-rays whose DetectorFaceGUID equals this detector's ID count as
                    // hits. DetectorObject and DetectedRays must both be non-null here.
                    foreach (
                        FX64_SubRay s in r.SubRays.Where(subray => subray.DetectorFaceGUID == this.DetectorObject.DetectorID)
                    )
                    {
                        // The hit's w carries the RelativePower of the sub-ray's spectrum, which
                        // is looked up through the ray's parent by SubRaySpectrumID.
                        hits.AddHit(new DetectorHit(s.EndVertex[0], s.EndVertex[1], s.EndVertex[2], r.Parent.GetSubRaySpectrumByID(s.SubRaySpectrumID).RelativePower));

                        // At most one hit per ray is added, taken from the first matching sub-ray
                        // in SubRays order. For example, a ray with three sub-rays, two of them
                        // ending on this detector, adds one hit.
                        break;
                    }

                }
                return hits;
            }
        }
    }

    [Serializable()]
    /// <summary>
    /// Container class for storing the collection of detector hits for a detector.
    /// </summary>
    public class DetectorHits
    {
        /// <summary>
        /// Collection of hits for the detector.
        /// </summary>
        private List<DetectorHit> hits = new List<DetectorHit>();
        
        /// <summary>
        /// Constructor for the detector hits class.
        /// </summary>
        public DetectorHits()
        {

        }

        /// <summary>
        /// Gets the saved collection of hits
        /// </summary>
        public List<DetectorHit> Hits
        {
            get
            {
                return this.hits;
            }
        }

        /// <summary>
        /// Adds a single hit to the collection.
        /// </summary>
        /// <param name="Hit">Hit to save to the collection.</param>
        public void AddHit(DetectorHit Hit)
        {
            // No null check is made and duplicates are kept, and hits stay in the order they were
            // added.
            this.Hits.Add(Hit);
        }
    }

    /// <summary>
    /// A simple pod class holding information about a Detected Hit in a detector.
    /// </summary>
    public class DetectorHit
    {
        /// <summary>
        /// X Coordinates of the Hit
        /// </summary>
        public double x;
        /// <summary>
        /// Y Coordinates of the Hit
        /// </summary>
        public double y;
        /// <summary>
        /// Z Coordinates of the Hit
        /// </summary>
        public double z;
        /// <summary>
        /// W Value of the Hit
        /// </summary>
        public double w;

        /// <summary>
        /// Constructor for a DetectorHit.
        /// </summary>
        /// <param name="x">X Dimension Value</param>
        /// <param name="y">Y Dimension Value</param>
        /// <param name="z">Z Dimension Value</param>
        /// <param name="w">W Dimension Value</param>
        public DetectorHit(double x, double y, double z, double w)
        {
            // As filled by DetectorHits, x, y and z are a sub-ray's end vertex and w is its
            // relative power.
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }
}
