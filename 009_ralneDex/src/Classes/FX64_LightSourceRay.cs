/*
 * Wraps a light source whose rays were computed earlier and stored on its occurrence as a
 * serialized beam. InitializeBeam reads the "Ray_Data" attribute into LightBeam. GetRays re-reads
 * that attribute on every call, drops each ray's last sub-ray and vertex, moves all points with
 * the source occurrence's transformation and links each ray to the beam. GetAllVertices and
 * GetAllLines flatten the current beam into point and segment lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Inventor;

namespace ralneDex.Classes
{
    internal class FX64_LightSourceRay : FX64_ILightSource
    {
        private FX64_Beam _lightBeam;
        private ComponentOccurrence _lightSourceOccurrence;
        private FX64_LightSimClass _caller;
        private string _lightSourceGUID = "";

        public FX64_LightSourceRay()
        {
        }
        public override string ToString()
        {
            return _lightSourceOccurrence.Name;
        }
        public string LightSourceGUID
        {
            get
            {
                try
                {
                    // The attribute is read on every get. When the set or item is absent, the
                    // failure is logged and a new random GUID is returned, so two reads of such an
                    // occurrence give different values.
                    _lightSourceGUID = LightSourceOccurrence.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("FX64_LightSource_GUID").Value.ToString();
                }
                catch (Exception e)
                {
                    FX64_Utility.LogException(e);
                    _lightSourceGUID = System.Guid.NewGuid().ToString();
                }
                return _lightSourceGUID;
            }
        }
        public FX64_Beam LightBeam { get => _lightBeam; set => _lightBeam = value; }
        public Inventor.ComponentOccurrence LightSourceOccurrence
        {
            get { return _lightSourceOccurrence; }
            set { _lightSourceOccurrence = value; }
        }
        public bool InitializeBeam(FX64_LightSimClass caller)
        {
            _caller = caller;
            this.InitializeFromOccurrence(this.LightSourceOccurrence);
            return true;
        }

        public void InitializeFromOccurrence(Inventor.ComponentOccurrence sourceOccurrence)
        {
            // The null check below skips deserialisation when the stored value is null. A
            // missing attribute leaves it null as well.
            byte[] beamSerialized = null;
            // Both the attribute set and the item are checked before reading, so an occurrence
            // without stored rays leaves LightBeam and LightSourceOccurrence unchanged.
            if ((sourceOccurrence.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                && (sourceOccurrence.AttributeSets.get_Item("FX64_Optic_Attributes")
                .get_NameIsUsed("Ray_Data")))
            {
                beamSerialized =
                    (byte[])sourceOccurrence.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("Ray_Data").Value;
            }

            if (beamSerialized != null)
            {
                var bss = FX64_Serialization.readByteArray<BeamSerialization>(beamSerialized);
                this.LightBeam = bss.Beam;
                // The deserialized beam takes its GUID from the occurrence's attribute, replacing
                // the value that came out of the byte array.
                this.LightBeam.LightSourceGUID = this.LightSourceGUID;
                this.LightSourceOccurrence = sourceOccurrence;
            }
        }

        public List<double[]> GetAllVertices()
        {
            List<double[]> result = new List<double[]>();
            foreach (FX64_LightRay lr in this.LightBeam.Rays)
            {
                result.AddRange(lr.Vertices);
            }
            return result;
        }

        public List<double[]> GetAllLines()
        {
            List<double[]> result = new List<double[]>();
            double[] aline = null;
            foreach (FX64_SubRay sr in LightBeam.Rays.SelectMany(r => r.SubRays))
            {
                // Each sub-ray becomes six values: start X, Y, Z, then end X, Y, Z.
                aline = new double[] {
                  sr.StartVertex[0],
                  sr.StartVertex[1],
                  sr.StartVertex[2],
                  sr.EndVertex[0],
                  sr.EndVertex[1],
                  sr.EndVertex[2]
                };
                result.Add(aline);
            }

            return result;
        }

        public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings,
            System.Diagnostics.Process CalculationStopper = null)
        {
            // Reloading from the attribute first gives untransformed points, so repeated calls do
            // not stack transformations. The beam is read from LightSourceOccurrence but moved by
            // argSrc's transformation.
            this.InitializeBeam(_caller);
            this.RemoveLastElements(this.LightBeam);
            Transform(this.LightBeam, argSrc.LightSourceOccurrence.Transformation);
            foreach (FX64_LightRay sr in this.LightBeam.Rays)
            {
                sr.Parent = this.LightBeam;
            }
            return this.LightBeam.Rays;
        }

        private void RemoveLastElements(FX64_Beam fX64_Beam)
        {
            foreach (FX64_LightRay ray in fX64_Beam.Rays)
            {
                // With exactly one sub-ray, its spectrum and color IDs are copied to the ray
                // before removal, so a ray left with no sub-rays still carries them. Sub-rays
                // [a,b] become [a]; [a] becomes [] with its IDs taken from a.
                if (ray.SubRays.Count == 1)
                {
                    ray.InitialSpectrumID = ray.SubRays[0].SubRaySpectrumID;
                    ray.WaveColorID = ray.SubRays[0].SubRayColorID;
                }
                if (ray.SubRays.Count > 0)
                {
                    // Sub-rays and vertices each shrink by one together; a ray that has no
                    // sub-rays keeps all its vertices.
                    ray.SubRays.RemoveAt(ray.SubRays.Count - 1);
                    ray.Vertices.RemoveAt(ray.Vertices.Count - 1);
                }
            }
        }

        internal static void Transform(FX64_Beam LightBeam, Matrix matrix)
        {
            var rt = LightBeam.Rays;
            // The ref overload edits the sub-rays and the vertex list in place; assigning back to
            // Rays keeps the beam pointing at that list.
            Transform(ref rt, matrix);
            LightBeam.Rays = rt;
        }

        internal static void Transform(ref List<FX64_LightRay> Rays, Matrix matrix)
        {
            var m = matrix;
            // The matrix is converted once and reused for every point of every ray.
            double[,] data = FX64_Math.GetMatrixData(m);

            foreach (FX64_LightRay fx64ray in Rays)
            {
                foreach (FX64_SubRay subray in fx64ray.SubRays)
                {
                    subray.StartVertex = FX64_Math.TransformPoint(subray.StartVertex, data);
                    subray.EndVertex = FX64_Math.TransformPoint(subray.EndVertex, data);
                }
                for (int vertex = 0; vertex < fx64ray.Vertices.Count; vertex++)
                {
                    fx64ray.Vertices[vertex] = FX64_Math.TransformPoint(fx64ray.Vertices[vertex], data);
                }
                // Only Direction goes through TransformVector; start, end and vertex values all go
                // through TransformPoint.
                fx64ray.Direction = FX64_Math.TransformVector(fx64ray.Direction, data);
            }
        }
    }
}
