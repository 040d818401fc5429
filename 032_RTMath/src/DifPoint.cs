namespace RTMath
{
    /// <summary>
    /// Point in the plane whose coordinates carry derivatives (the two-dimensional DifVector).
    /// </summary>
    public class DifPoint
    {
        protected Difvar x, y;

        public Difvar X { get { return x; } set { x = value; } }
        public Difvar Y { get { return y; } set { y = value; } }

        public DifPoint(Difvar _x, Difvar _y)
        {
            x = _x; y = _y;
        }

        public DifPoint(DifVector v) : this(v.X, v.Y) { }

        public override string ToString()
        {
            return string.Format("[{0}{1}]", x, y);
        }
    }
}
