using System;

namespace RayTracerDataModel {
  /// <summary>
  /// Emmited when more rays than for example OpenCL buffer capacity is traced by one step
  /// </summary>
  [Serializable()]
  public class RayTracerNRaysException : Exception {
    /// <summary>
    /// Placeholders: {0} is the ray count, {1} is the package size and {2} is the exception number,
    /// as passed to the constructors.
    /// </summary>
    public const string Header = "Ray Tracer: Traced {0} rays, package size {1} overfloat. Exception no. {2}";
    public RayTracerNRaysException(int nrays, int packageSize, int exceptionNo)
      : base(string.Format(Header, nrays, packageSize, exceptionNo)) { }
    public RayTracerNRaysException(int nrays, int packageSize, int exceptionNo, Exception innerException)
      : base(string.Format(Header, nrays, packageSize, exceptionNo), innerException) { }
  }
}
