using System.Windows.Forms;

namespace RayTracerDataModel
{
  /**
   * An enumeration to describe the coating types.
   */
  public enum CoatingType
  {
    /// <summary>
    /// The explicit values fix the integer form of each member, so stored or exchanged numbers keep
    /// their meaning if members are reordered.
    /// </summary>
    cConstant = 0,
    cBare = 1
  }

  /**
   * The shape of an aperture.
   */
  public enum ApertureType
  {
    /// <summary>
    /// NONE is 0, which is also the default value of an uninitialised field of this type.
    /// </summary>
    NONE = 0,
    HEXAGON = 1,
    RECTANGLE = 2,
    ELLIPSE = 3
  }

  /**
   * The angular distribution of the light emitted by a source.
   */
  public enum LightDistributionType
  {
    kIsotropic = 0,
    kLambertian = 1
  }

  /**
   * The types of media.
   */
  public enum MediumType
  {
    mMonochromatic = 0,
    mDispersive = 1
  }

  /**
   * The mechanisms that decide how a ray is propagated at a surface.
   */
  public enum PropagationMechanism
  {
    /// <summary>
    /// Explicit numbers let the mechanism be passed as a plain integer; renumbering changes the
    /// meaning of stored values.
    /// </summary>
    MONTECARLO_NO_ABSORPTION = 0,
    MONTECARLO_WITH_ABSORPTION = 1,
    SPLITTING = 2,
    SPLITTING_TRANS = 3,
    REFLECTION = 4,
    TRANSMISSION = 5,
    UNDEFINED = 6,
    TRANSPARENT = 7
  }

  /**
   * The types of random number generators.
   */
  public enum RandomGeneratorType
  {
    MATHLIBRARY = 0,
    OTHER = 1
  }

  /**
   * The block of four binary bits value. Look at BinaryTable.
   */
  public static class BinaryTable
  {
    /// <summary>
    /// Each constant holds the value of its four-bit pattern, so Bin1010 is 10; the type is sbyte,
    /// and all values fit in 0..15.
    /// </summary>
    public const sbyte Bin0000 = 0;
    public const sbyte Bin0001 = 1;
    public const sbyte Bin0010 = 2;
    public const sbyte Bin0011 = 3;
    public const sbyte Bin0100 = 4;
    public const sbyte Bin0101 = 5;
    public const sbyte Bin0110 = 6;
    public const sbyte Bin0111 = 7;
    public const sbyte Bin1000 = 8;
    public const sbyte Bin1001 = 9;
    public const sbyte Bin1010 = 10;
    public const sbyte Bin1011 = 11;
    public const sbyte Bin1100 = 12;
    public const sbyte Bin1101 = 13;
    public const sbyte Bin1110 = 14;
    public const sbyte Bin1111 = 15;
  }
}
