/*
 * Mutable two-component point of doubles. The operators build new Points and leave their operands
 * unchanged, while X and Y change a point in place. Length is the distance from the origin, so (3,
 * 4) gives 5.
 */
using System;

namespace RTMath
{
    /// <summary>
    /// Point (or vector) in the plane.
    /// </summary>
    public class Point
    {
        protected double x, y;

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }

        /// <summary>
        /// The fields default to zero, so this constructor gives the origin.
        /// </summary>
        public Point() { }

        public Point(double _x, double _y)
        {
            x = _x; y = _y;
        }

        public Point(Point p)
        {
            x = p.x; y = p.y;
        }

        public double Length
        {
            get { return Math.Sqrt(x * x + y * y); }
        }

        public static Point operator +(Point a, Point b) { return new Point(a.x + b.x, a.y + b.y); }
        public static Point operator -(Point a, Point b) { return new Point(a.x - b.x, a.y - b.y); }
        public static Point operator -(Point a) { return new Point(-a.x, -a.y); }
        public static Point operator *(Point a, double b) { return new Point(a.x * b, a.y * b); }
        public static Point operator *(double a, Point b) { return new Point(a * b.x, a * b.y); }
        /// <summary>
        /// Dividing by zero follows double rules: (1, 0) / 0 gives (+Infinity, NaN).
        /// </summary>
        public static Point operator /(Point a, double b) { return new Point(a.x / b, a.y / b); }

        public static double Dot(Point a, Point b) { return a.x * b.x + a.y * b.y; }

        public override string ToString()
        {
            return string.Format("[{0}, {1}]", SFormat.Format(x), SFormat.Format(y));
        }
    }
}
