/*
 * Exception for ray tracer initialization failures; both constructors prefix the message with
 * Header, and the second keeps the inner exception.
 */
using System;

namespace RayTracerDataModel {
  [Serializable()]
  public class RayTracerInitException : Exception {
    public const string Header = "Ray Tracer initialization failure: ";
    public RayTracerInitException(string message)
        : base(Header + message) {

    }
    public RayTracerInitException(string message, Exception innerException)
        : base(Header + message, innerException) {

    }
  }
}
