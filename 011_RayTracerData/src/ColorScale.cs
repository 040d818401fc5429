/*
 * Turns a scalar sample into red, green and blue levels in 0..1 by overriding GrayScale's
 * normalizeGray and channel hooks. GrayScale's Int3ToString and Int3ToBin first call normalizeGray
 * and then pass its result to red, green and blue. ColorScaleMatlab maps the sample range onto
 * -1..1 and shapes each channel with one trapezoid shifted by half a unit, so the output runs from
 * blue through green to red. ColorScaleCGA casts the integer part of the sample to PlotColorCGA,
 * looks up a fixed level per channel for each of the sixteen named colours, and darkens that
 * colour by the fractional part.
 */
using RTMath;

namespace RayTracerData
{
    /// <summary>
    /// Adds only a linear interpolation helper. Subclasses still override normalizeGray and the
    /// channel methods, because GrayScale's defaults put the same normalized value on all three
    /// channels.
    /// </summary>
    public abstract class ColorScale : GrayScale
    {
        public ColorScale(double _min, double _max) : base(_min, _max)
        {
            ;
        }

        /// <summary>
        /// Returns the value on the straight line through (x0, y0) and (x1, y1) at val; note that y
        /// comes before x in each pair. Example: val -0.5 between (-0.75, 0) and (-0.25, 1) gives
        /// 0.25 * 1 / 0.5 + 0 = 0.5.
        /// </summary>
        protected double interpolate(double val, double y0, double x0, double y1, double x1)
        {
            return (val - x0) * (y1 - y0) / (x1 - x0) + y0;
        }
    }

    public class ColorScaleMatlab : ColorScale
    {
        /// <summary>
        /// With the default bounds, samples are taken to lie in -1..1 already, and normalizeGray
        /// then leaves them unchanged.
        /// </summary>
        public ColorScaleMatlab(double _min = -1.0, double _max = 1.0) : base(_min, _max)
        {
            ;
        }

        /// <summary>
        /// Maps min to -1 and max to 1 linearly, without clamping. Example with min 0 and max 10:
        /// 7.5 gives 2 * 0.75 - 1 = 0.5.
        /// </summary>
        protected override double normalizeGray(double gray)
        {
            return (2.0 * ((gray - min) / (max - min))) - 1.0;
        }

        /// <summary>
        /// Trapezoid shared by all three channels: 0 up to -0.75, rising linearly to 1 at -0.25,
        /// flat at 1 through 0.25, falling to 0 at 0.75, and 0 beyond that.
        /// </summary>
        private double basic(double val)
        {
            if (val <= -0.75)
                return 0.0;
            else if (val <= -0.25)
                return interpolate(val, 0.0, -0.75, 1.0, -0.25);
            else if (val <= 0.25)
                return 1.0;
            else if (val <= 0.75)
                return interpolate(val, 1.0, 0.25, 0.0, 0.75);
            else
                return 0.0;
        }

        /// <summary>
        /// Shifting the argument by -0.5 moves the plateau to gray 0.25..0.75, so red dominates the
        /// top of the range. At gray 1, basic(0.5) gives 0.5.
        /// </summary>
        protected override double red(double gray)
        {
            return basic(gray - 0.5);
        }

        /// <summary>
        /// Plateau at gray -0.25..0.25. At gray 0 the three channels give red 0.5, green 1 and blue
        /// 0.5.
        /// </summary>
        protected override double green(double gray)
        {
            return basic(gray);
        }

        /// <summary>
        /// Plateau at gray -0.75..-0.25, so the bottom of the range is blue. At gray -1,
        /// basic(-0.5) gives 0.5 and the other two channels give 0.
        /// </summary>
        protected override double blue(double gray)
        {
            return basic(gray + 0.5);
        }
    }

    public class ColorScaleCGA : ColorScale
    {
        /// <summary>
        /// The bounds are stored, but this class's normalizeGray never reads them.
        /// </summary>
        public ColorScaleCGA(double _min = 0.0, double _max = 15.0) : base(_min, _max)
        {
            ;
        }

        protected override double normalizeGray(double gray)
        {
            // Folds the sample into 0..16 so that its integer part stays within 0..15 for
            // non-negative input; for example, 17.5 becomes 1.5. C#'s % keeps the sign of the
            // dividend, so negative samples stay negative.
            return gray % 16.0;
        }

        protected override double red(double gray)
        {
            double r1 = 0.0;
            // The int cast truncates toward zero, so 3.9 selects the same colour as 3. Any integer
            // with no matching named value falls to the default level 0.
            switch ((PlotColorCGA)((int)gray))
            {
                case PlotColorCGA.BLACK:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.NAVY:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.GREEN:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.TEAL:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.MAROON:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.PURPLE:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.OLIVE:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.SILVER:
                    r1 = 0.75;
                    break;
                case PlotColorCGA.GRAY:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.BLUE:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.LIME:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.AQUA:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.RED:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.FUCHSIA:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.YELLOW:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.WHITE:
                    r1 = 1.0;
                    break;
                default:
                    r1 = 0.0;
                    break;
            }
            // The fractional part dims the colour toward black. For gray 3.25, r2 is 0.25, so a
            // level of 1.0 for the colour chosen by 3 becomes 0.75.
            double r2 = gray - (int)gray;
            return r1*(1.0 - r2);
        }

        protected override double green(double gray)
        {
            double r1 = 0.0;
            // Same lookup and dimming as red, with this channel's own level for each named colour.
            switch ((PlotColorCGA)((int)gray))
            {
                case PlotColorCGA.BLACK:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.NAVY:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.GREEN:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.TEAL:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.MAROON:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.PURPLE:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.OLIVE:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.SILVER:
                    r1 = 0.75;
                    break;
                case PlotColorCGA.GRAY:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.BLUE:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.LIME:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.AQUA:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.RED:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.FUCHSIA:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.YELLOW:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.WHITE:
                    r1 = 1.0;
                    break;
                default:
                    r1 = 0.0;
                    break;
            }
            double r2 = gray - (int)gray;
            return r1 * (1.0 - r2);
        }

        protected override double blue(double gray)
        {
            double r1 = 0.0;
            // Same lookup and dimming as red and green; only the table of levels differs.
            switch ((PlotColorCGA)((int)gray))
            {
                case PlotColorCGA.BLACK:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.NAVY:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.GREEN:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.TEAL:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.MAROON:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.PURPLE:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.OLIVE:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.SILVER:
                    r1 = 0.75;
                    break;
                case PlotColorCGA.GRAY:
                    r1 = 0.5;
                    break;
                case PlotColorCGA.BLUE:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.LIME:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.AQUA:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.RED:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.FUCHSIA:
                    r1 = 1.0;
                    break;
                case PlotColorCGA.YELLOW:
                    r1 = 0.0;
                    break;
                case PlotColorCGA.WHITE:
                    r1 = 1.0;
                    break;
                default:
                    r1 = 0.0;
                    break;
            }
            double r2 = gray - (int)gray;
            return r1 * (1.0 - r2);
        }

    }
}
