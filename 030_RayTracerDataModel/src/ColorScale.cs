/*
 * Base for color scales that adds linear interpolation.
 */
namespace RayTracerDataModel
{
    /*
     * Abstract class for color 
     */
    public abstract class ColorScale : GrayScale
    {
        public ColorScale(double _min, double _max) : base(_min, _max) { }

        /// <summary>
        /// Point on the line through (x0,y0) and (x1,y1): val -0.5, with x from -0.75 to -0.25 and
        /// y from 0 to 1, gives 0.5.
        /// </summary>
        protected double interpolate(double val, double y0, double x0, double y1, double x1) {
            return (val - x0) * (y1 - y0) / (x1 - x0) + y0;
        }
    }
}
