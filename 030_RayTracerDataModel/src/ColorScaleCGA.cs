/*
 * Turns a gray value into one of the 16 CGA palette colors, one channel at a time. The gray is
 * wrapped modulo 16. Each channel method then casts it to PlotColorCGA, dropping the fraction, to
 * pick that color's fixed channel level of 0, .5, .75 or 1. The fractional part of the gray dims
 * that level linearly, so each palette entry fades toward black before the next whole value.
 */
namespace RayTracerDataModel
{
    /*
     * Implementation of the 16 CGA pixel-graphics colors.
     */
    public class ColorScaleCGA : ColorScale
    {
        /// <summary>
        /// The defaults span the sixteen palette indices, 0 through 15.
        /// </summary>
        public ColorScaleCGA(double _min = 0, double _max = 15) : base(_min, _max) { }

        /// <summary>
        /// The remainder keeps the fraction, so 17.5 becomes 1.5. A negative gray stays negative,
        /// since C# % takes the sign of the dividend.
        /// </summary>
        protected override double normalizeGray(double gray) {
            return gray % 16;
        }

        protected override double red(double gray) {
            double res = 0;
            // The cast truncates toward zero, so 3.9 selects the same entry as 3. A value that
            // matches no member falls to the default and gives 0.
            switch ((PlotColorCGA)gray)
            {
                case PlotColorCGA.BLACK: res = 0; break;
                case PlotColorCGA.NAVY: res = 0; break;
                case PlotColorCGA.GREEN: res = 0; break;
                case PlotColorCGA.TEAL: res = 0; break;
                case PlotColorCGA.MAROON: res = .5; break;
                case PlotColorCGA.PURPLE: res = .5; break;
                case PlotColorCGA.OLIVE: res = .5; break;
                case PlotColorCGA.SILVER: res = .75; break;
                case PlotColorCGA.GRAY: res = .5; break;
                case PlotColorCGA.BLUE: res = 0; break;
                case PlotColorCGA.LIME: res = 0; break;
                case PlotColorCGA.AQUA: res = 0; break;
                case PlotColorCGA.RED: res = 1; break;
                case PlotColorCGA.FUCHSIA: res = 1; break;
                case PlotColorCGA.YELLOW: res = 1; break;
                case PlotColorCGA.WHITE: res = 1; break;
                default: res = 0; break;
            }
            // This is the fraction left after truncation: a level of 1 with gray 12.25 has a
            // percentage of 0.25 and returns 0.75.
            var percentage = gray - (int)gray;
            return res * (1 - percentage);
        }

        /// <summary>
        /// Same lookup and dimming as red, using the green level of each color.
        /// </summary>
        protected override double green(double gray) {
            double res = 0;
            switch ((PlotColorCGA)gray)
            {
                case PlotColorCGA.BLACK: res = 0; break;
                case PlotColorCGA.NAVY: res = 0; break;
                case PlotColorCGA.GREEN: res = .5; break;
                case PlotColorCGA.TEAL: res = .5; break;
                case PlotColorCGA.MAROON: res = 0; break;
                case PlotColorCGA.PURPLE: res = 0; break;
                case PlotColorCGA.OLIVE: res = .5; break;
                case PlotColorCGA.SILVER: res = .75; break;
                case PlotColorCGA.GRAY: res = .5; break;
                case PlotColorCGA.BLUE: res = 0; break;
                case PlotColorCGA.LIME: res = 1; break;
                case PlotColorCGA.AQUA: res = 1; break;
                case PlotColorCGA.RED: res = 0; break;
                case PlotColorCGA.FUCHSIA: res = 0; break;
                case PlotColorCGA.YELLOW: res = 1; break;
                case PlotColorCGA.WHITE: res = 1; break;
                default: res = 0; break;
            }
            var percentage = gray - (int)gray;
            return res * (1 - percentage);
        }

        /// <summary>
        /// Same lookup and dimming as red, using the blue level of each color.
        /// </summary>
        protected override double blue(double gray) {
            double res = 0;
            switch ((PlotColorCGA)gray)
            {
                case PlotColorCGA.BLACK: res = 0; break;
                case PlotColorCGA.NAVY: res = .5; break;
                case PlotColorCGA.GREEN: res = 0; break;
                case PlotColorCGA.TEAL: res = .5; break;
                case PlotColorCGA.MAROON: res = 0; break;
                case PlotColorCGA.PURPLE: res = .5; break;
                case PlotColorCGA.OLIVE: res = 0; break;
                case PlotColorCGA.SILVER: res = .75; break;
                case PlotColorCGA.GRAY: res = .5; break;
                case PlotColorCGA.BLUE: res = 1; break;
                case PlotColorCGA.LIME: res = 0; break;
                case PlotColorCGA.AQUA: res = 1; break;
                case PlotColorCGA.RED: res = 0; break;
                case PlotColorCGA.FUCHSIA: res = 1; break;
                case PlotColorCGA.YELLOW: res = 0; break;
                case PlotColorCGA.WHITE: res = 1; break;
                default: res = 0; break;
            }
            var percentage = gray - (int)gray;
            return res * (1 - percentage);
        }
    }
}
