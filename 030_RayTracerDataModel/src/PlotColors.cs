namespace RayTracerDataModel
{
  /**
   * The 16 colors of the CGA palette.
   */
  public enum PlotColorCGA
  {
    /// <summary>
    /// The values 0..15 match the palette positions, so a colour can be used directly as a four-bit
    /// index.
    /// </summary>
    BLACK = 0,
    NAVY = 1,
    GREEN = 2,
    TEAL = 3,
    MAROON = 4,
    PURPLE = 5,
    OLIVE = 6,
    SILVER = 7,
    GRAY = 8,
    BLUE = 9,
    LIME = 10,
    AQUA = 11,
    RED = 12,
    FUCHSIA = 13,
    YELLOW = 14,
    WHITE = 15
  }

  /**
   * The color scales available for plotting.
   */
  public enum PlotColorScale
  {
    /// <summary>
    /// GrayScale is 0 and is the default scale.
    /// </summary>
    GrayScale = 0,
    ColorScale_Matlab = 1,
    ColorScale_Hot = 2,
    ColorScale_Blue = 3,
    ColorScale_CGA = 4
  }
}
