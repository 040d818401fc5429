/*
 * Stores one straight segment of a light ray, from a start vertex to an end vertex. The segment
 * also carries detector hit data, spectrum and color IDs, the refractive index of the surrounding
 * medium, and a link to its parent ray. Direction is kept as the raw, non-normalized vector from
 * start to end. It is recomputed whenever either vertex is assigned.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Inventor;

namespace ralneDex
{
    /// <summary>
    /// Subray: describes the surface from startVertex to endVertex. The parent ray contains all relevant
    /// information of the subray
    /// </summary>
    [Serializable()]
    public class FX64_SubRay
    {
        private int _subRaySpectrumId;
        private int _subRayColor;
        private string _detectorOccurrenceName = "";
        private int _detectorNodeID = -1;
        /// <summary>
        /// Defaults to 1.0 until a medium is assigned.
        /// </summary>
        private double _surroundingMediumRefractiveIndex = 1.0;
        private double[] _startVertexCoords = new double[3];
        private double[] _endVertexCoords = new double[3];
        private double[] _direction = new double[3];
        /// <summary>
        /// Holds two values, a 2D hit point on the detector surface.
        /// </summary>
        private double[] _detectorPointCoords = new double[2];
        /// <summary>
        /// The parent link is excluded from XML output; a deserialized subray has no parent until
        /// ParentRay is assigned.
        /// </summary>
        [XmlIgnore]
        private FX64_LightRay parentRay;

        public double SurroundingMediumRefractiveIndex
        {
            get { return _surroundingMediumRefractiveIndex; }
            set { _surroundingMediumRefractiveIndex = value; }
        }

        /// <summary>
        /// Length of the subray from start to end point
        /// </summary>
        public double Length
        {
            get
            {
                // Measures the vector from start to end, so it always reflects the current
                // vertices, unlike the cached direction.
                return FX64_Math.GetVectorLength(FX64_Math.VectorTo(_startVertexCoords, _endVertexCoords));
            }
        }

        public double[] Direction
        {
            get
            {
                // The direction is rebuilt from the vertices here only after Direction has been
                // set to null.
                if (_direction == null)
                {
                    _direction = new double[] {_endVertexCoords[0] - _startVertexCoords[0],
                    _endVertexCoords[1] - _startVertexCoords[1],
                    _endVertexCoords[2] - _startVertexCoords[2] };
                }
                return _direction;
            }
            set
            {
                _direction = value;
            }
        }

        /// <summary>
        /// Node ID of targeted Detector Surface
        /// </summary>
        public int DetectorNodeID
        {
            get { return _detectorNodeID; }
            set { _detectorNodeID = value; }
        }

        /// <summary>
        /// coordinates to indicate hit point on target detector surface
        /// </summary>
        public double[] DetectorPointCoords
        {
            get { return _detectorPointCoords; }
            set { _detectorPointCoords = value; }
        }

        /// <summary>
        /// Startpoint of subray
        /// Setter updates Direction
        /// </summary>
        public double[] StartVertex
        {
            get { return _startVertexCoords; }
            set
            {
                _startVertexCoords = value;
                // The vertex setters store the caller's array itself. Changing that array later
                // moves the vertex but leaves the cached direction unchanged.
                _direction = new double[] {_endVertexCoords[0] - _startVertexCoords[0],
                _endVertexCoords[1] - _startVertexCoords[1],
                _endVertexCoords[2] - _startVertexCoords[2] };
            }
        }

        /// <summary>
        /// Endpoint of subray
        /// Setter updates Direction
        /// </summary>
        public double[] EndVertex
        {
            get { return _endVertexCoords; }
            set
            {
                _endVertexCoords = value;
                // For example, with start (0,0,0) and a new end (1,2,2), the direction becomes
                // (1,2,2); it is not scaled to unit length.
                _direction = new double[] {_endVertexCoords[0] - _startVertexCoords[0],
                _endVertexCoords[1] - _startVertexCoords[1],
                _endVertexCoords[2] - _startVertexCoords[2] };
            }
        }

        /// <summary>
        /// Reads and writes the _detectorOccurrenceName field.
        /// </summary>
        public string DetectorFaceGUID {
            get { return _detectorOccurrenceName; }
            set { _detectorOccurrenceName = value; }
        }

        public int SubRaySpectrumID
        {
            get
            {
                return _subRaySpectrumId;
            }
            set
            {
                _subRaySpectrumId = value;
            }
        }

        public int SubRayColorID
        {
            get
            {
                return _subRayColor;
            }
            set
            {
                _subRayColor = value;
            }
        }

        [XmlIgnore]
        public FX64_LightRay ParentRay
        {
            get
            {
                return parentRay;
            }
            set
            {
                parentRay = value;
            }
        }

        /// <summary>
        /// StartVertex is assigned first and computes a direction against the default zero end
        /// point. Assigning EndVertex then recomputes it, so the final direction is end minus
        /// start.
        /// </summary>
        public FX64_SubRay(double[] startVertex, double[] endVertex, FX64_LightRay parentRay)
        {
            StartVertex = startVertex;
            EndVertex = endVertex;
            ParentRay = parentRay;
        }

        /// <summary>
        /// A parameterless constructor is required by XmlSerializer; here both vertices stay at
        /// zero.
        /// </summary>
        public FX64_SubRay() { }

    }
}
