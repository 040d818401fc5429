using System;

namespace RayTracerDataModel {

  /// <summary>
  /// Emmited when something wrong happened in the MathTree
  /// </summary>
  [Serializable()]
  public class MathTreeException : Exception {
    /// <summary>
    /// Every message starts with this prefix.
    /// </summary>
    public const string Header = "MathTree exception: ";
    public MathTreeException(string message) : base(Header + message) { }
    public MathTreeException(string message, Exception innerException) : base(Header + message, innerException) { }
  }
}
