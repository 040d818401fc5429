/*
 * Supplies light rays from a beam that was stored earlier as serialized bytes in the "Ray_Data"
 * attribute on a light source occurrence. Initialization reads and deserializes those bytes, tags
 * the beam with the source GUID, and keeps the occurrence. GetRays rebuilds the beam from the
 * attribute on every call and trims each ray's final segment. It then moves all points into
 * assembly space with the occurrence's transformation and links each ray back to the beam. The
 * vertex and line getters flatten whatever beam is currently loaded for drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using ralneDex.Properties;
using System.Diagnostics;
namespace ralneDex.Classes
{
    class FX64_LightSourceRay : FX64_ILightSource
   
    {
        #region member variables
        string _lightSourceGUID = "";
        FX64_Beam _lightBeam = null;

        ComponentOccurrence _lightSourceOccurrence = null;

        /// <summary>
        /// Kept so that GetRays can re-run InitializeBeam with the same caller.
        /// </summary>
        FX64_LightSimClass _caller = null;

        #endregion
        public FX64_LightSourceRay()
            : base()
        {

        }
        #region overridden methods
        /// <summary>
        /// Requires LightSourceOccurrence to be set; with no occurrence the property access throws.
        /// </summary>
        public override string ToString()
        {
            return _lightSourceOccurrence.Name;
        }
        #endregion
        #region properties
        public string LightSourceGUID
        {
            get
            {
                try
                {
                    // Any failure, such as no occurrence or a missing set or attribute, falls to
                    // the catch. A fresh GUID is generated there and not written back, so repeated
                    // reads give different values.
                    _lightSourceGUID = LightSourceOccurrence.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_GUID"].Value.ToString();
                }
                catch
                {
                    _lightSourceGUID = Guid.NewGuid().ToString();
                }
                return _lightSourceGUID;
            }

        }
        public FX64_Beam LightBeam
        {
            get
            {
                return _lightBeam;
            }
            set 
            {
                _lightBeam = value;
            }
        }

        public ComponentOccurrence LightSourceOccurrence
        {
            get
            {
                return _lightSourceOccurrence;
            }
            set
            {
                _lightSourceOccurrence = value;
            }
        }

        #endregion
        #region public methods
        public bool InitializeBeam( FX64_LightSimClass caller)
        {
            _caller = caller;
     
                InitializeFromOccurrence(LightSourceOccurrence);
            
       
            return true;
        }
        #endregion
        #region private methods
        public void InitializeFromOccurrence(ComponentOccurrence sourceOccurrence)
        {
        
            
                // Starts as an empty array, so when the set or the "Ray_Data" attribute is
                // missing, an empty array goes to the reader. The null check only skips
                // deserialization when the stored value itself is null.
                byte[] ser_beam= new byte[0];
                if (sourceOccurrence.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                {
                    if (sourceOccurrence.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["Ray_Data"])
                    {
                        ser_beam = (byte[]) (sourceOccurrence.AttributeSets["FX64_Optic_Attributes"]["Ray_Data"].Value);
                    }
                }
                if (ser_beam != null)
                {
                    BeamSerialization rdsr = FX64_Serialization.readByteArray<BeamSerialization>(ser_beam);
                    LightBeam = rdsr.Beam;
                    // LightSourceGUID is read from the occurrence already held by this object,
                    // because the parameter is only stored in the next line.
                    LightBeam.LightSourceGUID = LightSourceGUID;
                    LightSourceOccurrence = sourceOccurrence;
                }
              
  
        
        }

        public List<double[]> GetAllVertices()
        {
            List<double[]> endlist = new List<double[]>();
            foreach (FX64_LightRay sr in LightBeam.Rays)
            {
                // Vertices are appended ray by ray in beam order, giving one flat list of points.
                endlist.AddRange(sr.Vertices);
            }



            return endlist;
        }

        public List<double[]> GetAllLines()
        {
            List<double[]> rayVertex = new List<double[]>();
            double[] tmpLine = null;
            foreach (FX64_SubRay sr in LightBeam.Rays.SelectMany(r => r.SubRays))
            {
                // Each sub-ray becomes one six-value line: start x, y, z followed by end x, y, z.
                tmpLine = new double[] { sr.StartVertex[0], sr.StartVertex[1], sr.StartVertex[2], sr.EndVertex[0], sr.EndVertex[1], sr.EndVertex[2] };
                rayVertex.Add(tmpLine);
            }
            return rayVertex;
        }

        #endregion
        public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings, Process CalculationStopper = null)
        {
            // Reloading from the attribute first ensures trimming and transformation run on fresh
            // local coordinates instead of compounding results from an earlier call.
            InitializeBeam(_caller);
            RemoveLastElements(LightBeam);
            Transform(LightBeam, argSrc.LightSourceOccurrence.Transformation);
            foreach (var ray in LightBeam.Rays)
            {
                ray.Parent = LightBeam;
            }
            return LightBeam.Rays;
        }

        private void RemoveLastElements(FX64_Beam fX64_Beam)
        {
            foreach (FX64_LightRay ray in fX64_Beam.Rays)
            {
                // A ray with exactly one sub-ray copies that sub-ray's spectrum and colour IDs
                // before it is removed, since the ray would otherwise keep no record of them.
                // Example: three sub-rays and four vertices become two and three. Rays with no
                // sub-rays are left unchanged.
                if (ray.SubRays.Count == 1)
                {
                    ray.InitialSpectrumID = ray.SubRays[0].SubRaySpectrumID;
                    ray.WaveColorID = ray.SubRays[0].SubRayColorID;
                }
                if (ray.SubRays.Count > 0)
                {
                    ray.SubRays.RemoveAt(ray.SubRays.Count - 1);
                    ray.Vertices.RemoveAt(ray.Vertices.Count - 1);
                }
            }
        }

        internal static void Transform(FX64_Beam LightBeam, Matrix matrix)
        {
            List<FX64_LightRay> transformedRays = LightBeam.Rays;
            Transform(ref transformedRays, matrix);
            LightBeam.Rays = transformedRays;
        }

        /// <summary>
        /// Edits the ray objects in place: sub-ray endpoints and vertices are mapped as points and
        /// the direction through TransformVector. The matrix is converted to array form once for
        /// all rays.
        /// </summary>
        internal static void Transform(ref List<FX64_LightRay> Rays, Matrix matrix)
        {
            double[,] transfData = FX64_Math.GetMatrixData(matrix);
            foreach (FX64_LightRay ray in Rays)
            {
                foreach (FX64_SubRay sr in ray.SubRays)
                {
                    sr.StartVertex = FX64_Math.TransformPoint(sr.StartVertex, transfData);
                    sr.EndVertex = FX64_Math.TransformPoint(sr.EndVertex, transfData);
                }
                for (int l = 0; l < ray.Vertices.Count; l++)
                {
                    ray.Vertices[l] = FX64_Math.TransformPoint(ray.Vertices[l], transfData);
                }
                ray.Direction = FX64_Math.TransformVector(ray.Direction, transfData);
            }
        }
    }
   
   
}
