/*
 * Names the colour scales for plots, from gray scale to CGA.
 */
namespace RayTracerData
{
    public enum PlotColorScale
    {
        GrayScale,
        ColorScale_Matlab,
        ColorScale_Hot,
        ColorScale_Blue,
        ColorScale_CGA
    }
}
