namespace RayTracerDataModel
{
    /*
     * Implementation of a matlab colorscale.
     * it contains variation between blue, green and red. Blue is minimum, red is maximum, green in the middle.
     * The value is first normalized from [min, max] to [-1, 1].
    */
    public class ColorScaleMatlab : ColorScale
    {
        public ColorScaleMatlab(double _min = -1, double _max = 1) : base(_min, _max) { }

        protected override double normalizeGray(double gray) {
            // Maps min to -1 and max to 1; for example, min 0, max 10 and gray 5 give 0. Values
            // outside [min, max] land outside [-1, 1].
            return 2 * (gray - min) / (max - min) - 1;
        }

        /// <summary>
        /// Trapezoid: 0 up to -0.75, rises to 1 at -0.25, stays 1 until 0.25, then falls to 0 at
        /// 0.75.
        /// </summary>
        private double basic(double val) {
            if (val <= -0.75)
                return 0;
            if (val <= -0.25)
                return interpolate(val, 0, -0.75, 1, -0.25);
            else if (val <= 0.25)
                return 1;
            else if (val <= 0.75)
                return interpolate(val, 1, 0.25, 0, 0.75);
            else
                return 0;
        }

        protected override double red(double gray) {
            // The shifts move the plateau, so red is full for gray 0.25 to 0.75 and blue for -0.75
            // to -0.25.
            return basic(gray - 0.5);
        }

        protected override double green(double gray) {
            return basic(gray);
        }

        protected override double blue(double gray) {
            return basic(gray + 0.5);
        }
    }
}
