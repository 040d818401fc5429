/*
 * Runge-Kutta integration status codes; START is zero, the enum's default value.
 */
namespace RayTracerDataModel
{
  public enum RungeKuttaStatus
  {
    START = 0,
    DONE = 1,
    SUBSTEP = 2,
    STEP = 3
  }
}
