namespace RayTracerDataModel
{
  /**
   * The following types of output formats are available:
   */
  public enum DistributionOutputFormat
  {
    /// <summary>
    /// doRawText is 0, the default when no format is set.
    /// </summary>
    doRawText = 0,
    doGrayScale = 1, // 256-level grayscale BMP
    do24bitColor = 2, // 24-bit color BMP
    doCGA = 3, // 16-color CGA Palette BMP        
    doBin = 4
  }

  /**
   * The functions used to combine the values falling into a distribution cell.
   */
  public enum DistributionFunctionType
  {
    /// <summary>
    /// dfSum is 0, so an unset function type combines cell values by summing.
    /// </summary>
    dfSum = 0,
    dfCount = 1,
    dfNotEmpty = 2,
    dfOnlyFirst = 3,
    dfOnlyLast = 4
  }
}
