/*
 * Newton iteration status codes, numbered from 1, so the default zero matches neither.
 */
namespace RayTracerDataModel
{
  public enum NewtonStatus
  {
    DONE = 1,
    STEP = 2
  }
}
