/*
 * Point-or-direction tag for vectors; node interface maps DifVector to double.
 */
namespace RayTracerDataModel
{
  public enum VectorType
  {
    UNDEF = -1,
    VECTOR = 0, 
    POINT = 1 
  }

  public interface MathTreeNodeInterface
  {
    double NodeInteractWithVector(DifVector v);
  }
}
