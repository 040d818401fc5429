/*
 * Holds one straight segment of a traced ray between two vertices, together with its cached
 * direction, the refractive index around it and the detector data where it ended. Setting either
 * vertex recomputes the direction as end minus start. The parent ray link is left out of XML
 * serialization.
 */
using System;

namespace ralneDex
{
    [Serializable()]
    public class TORDARIX_SubRay
    {
        #region Fields
        string _detectorOccurrenceName = "";
        int _subRaySpectrumId = 0;
        int _subRayColor = 0;
        int _detectorNodeID = -1;
        double _surroundingMediumRefractiveIndex = 1.0;
        double[] _startVertexCoords = new double[3];
        double[] _endVertexCoords = new double[3];
        /// <summary>
        /// Cached end minus start, not normalized, so its length equals Length; both vertex setters
        /// recompute it, and the getter rebuilds it when it has been set to null.
        /// </summary>
        double[] _direction = new double[3];
        double[] _detectorPointCoords = new double[2];
        #endregion

        #region Constructors
        /// <summary>
        /// StartVertex is set while the end is still the default zero array, so the direction
        /// briefly equals minus start until EndVertex corrects it. The arrays are kept by
        /// reference, so later changes the caller makes to them move the vertices without updating
        /// the cached direction.
        /// </summary>
        public TORDARIX_SubRay(double[] startVertex, double[] endVertex, TORDARIX_LightRay parentRay)
        {
            StartVertex = startVertex;
            EndVertex = endVertex;
            ParentRay = parentRay;
        }

        public TORDARIX_SubRay()
        {
        }

        #endregion
        #region Properties

        
        public double SurroundingMediumRefractiveIndex
        {
            get { return _surroundingMediumRefractiveIndex; }
            set { _surroundingMediumRefractiveIndex = value; }
        }
        public double Length
        {
            // Distance between the two vertices; (0,0,0) to (3,4,0) gives 5.
            get { return TORDARIX_Math.GetVectorLength(TORDARIX_Math.VectorTo(_startVertexCoords, _endVertexCoords)); }
        }
        public double[] Direction
        {
            get
            {
                if (_direction == null)
                {
                    _direction = new double[3];
                    _direction[0] = _endVertexCoords[0] - _startVertexCoords[0];
                    _direction[1] = _endVertexCoords[1] - _startVertexCoords[1];
                    _direction[2] = _endVertexCoords[2] - _startVertexCoords[2];
                }

                return _direction;
            }
            // A direction set here stays until the next vertex assignment, even if it disagrees
            // with the vertices.
            set { _direction = value; }
        }
        public int DetectorNodeID
        {
            get { return _detectorNodeID; }
            set { _detectorNodeID = value; }
        }
        public double[] DetectorPointCoords
        {
            get { return _detectorPointCoords; }
            set { _detectorPointCoords = value; }
        }
        public double[] StartVertex
        {
            get { return _startVertexCoords; }
            set
            {
                _startVertexCoords = value;
                _direction = new double[3];
                _direction[0] = _endVertexCoords[0] - _startVertexCoords[0];
                _direction[1] = _endVertexCoords[1] - _startVertexCoords[1];
                _direction[2] = _endVertexCoords[2] - _startVertexCoords[2];
            }
        }
        public double[] EndVertex
        {
            get { return _endVertexCoords; }
            set { _endVertexCoords = value;
            _direction = new double[3];
            _direction[0] = _endVertexCoords[0] - _startVertexCoords[0];
            _direction[1] = _endVertexCoords[1] - _startVertexCoords[1];
            _direction[2] = _endVertexCoords[2] - _startVertexCoords[2];
            }
        }
        public string DetectorFaceGUID
        {
            get { return _detectorOccurrenceName; }
            set { _detectorOccurrenceName = value; }
        }
        public int SubRaySpectrumID
        {
            get { return _subRaySpectrumId; }
            set { _subRaySpectrumId = value; }
        }
        public int SubRayColorID
        {
            get { return _subRayColor; }
            set { _subRayColor = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        TORDARIX_LightRay parentRay = null;
        /// <summary>
        /// Excluded from XML output, so ParentRay is null after XML deserialization; binary
        /// serialization through [Serializable] still includes the private field.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TORDARIX_LightRay ParentRay
        {
            get { return parentRay; }
            set { parentRay = value; }
        }
        #endregion
    }
}
