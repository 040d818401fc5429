using System;

namespace RayTracerDataModel {

  /// <summary>
  /// Emmited when problems in the Bezier segment geometry
  /// </summary>
  [Serializable()]
  public class BezierException : Exception {
    /// <summary>
    /// Every message starts with this prefix.
    /// </summary>
    public const string Header = "Bezier segment failure: ";
    public BezierException(string message) : base(Header + message) { }
    public BezierException(string message, Exception innerException) : base(Header + message, innerException) { }
  }
}
