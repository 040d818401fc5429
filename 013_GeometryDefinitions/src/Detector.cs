/*
 * Describes a rectangular detector: integer width and height, a flux value, minimum and maximum
 * extents along two axes, and a frame made of a center point and two vectors. It holds values only
 * and computes nothing.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class Detector
    {
        /// <summary>
        /// Width and Height default to 512 each, while all four extents default to zero, giving an
        /// empty range until set.
        /// </summary>
        private int _width = 512;
        private int _height = 512;
        private double _flux = 0.0;

        private double _extentsMinX = 0.0;
        private double _extentsMaxX = 0.0;
        private double _extentsMinY = 0.0;
        private double _extentsMaxY = 0.0;

        /// <summary>
        /// The three vectors start as zero-filled arrays of length 3 rather than empty ones, so
        /// they have three components unless replaced through the setters.
        /// </summary>
        private double[] _centerPoint = new double[3];
        private double[] _rectangleVectorX = new double[3];
        private double[] _rectangleVectorY = new double[3];

        public int Width { get { return _width; } set { _width = value; } }
        public int Height { get { return _height; } set { _height = value; } }
        public double Flux { get { return _flux; } set { _flux = value; } }
        public double ExtentsMinX { get { return _extentsMinX; } set { _extentsMinX = value; } }
        public double ExtentsMaxX { get { return _extentsMaxX; } set { _extentsMaxX = value; } }
        public double ExtentsMinY { get { return _extentsMinY; } set { _extentsMinY = value; } }
        public double ExtentsMaxY { get { return _extentsMaxY; } set { _extentsMaxY = value; } }
        public double[] CenterPoint { get { return _centerPoint; } set { _centerPoint = value; } }
        public double[] RectangleVectorX { get { return _rectangleVectorX; } set { _rectangleVectorX = value; } }
        public double[] RectangleVectorY { get { return _rectangleVectorY; } set { _rectangleVectorY = value; } }
        
    }
}
