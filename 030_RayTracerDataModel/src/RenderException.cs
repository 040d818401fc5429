/*
 * Exception for failed rendering, for example an infinite bounding box in Profile; each message is
 * prefixed with Header.
 */
using System;

namespace RayTracerDataModel {

  /// <summary>
  /// Emmited when render fails
  /// </summary>
  [Serializable()]
  public class RenderException : Exception {
    public const string Header = "Render exception: ";
    public RenderException(string message) : base(Header + message) { }
    public RenderException(string message, Exception innerException) : base(Header + message, innerException) { }
  }
}
