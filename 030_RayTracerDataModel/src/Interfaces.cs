namespace RayTracerDataModel
{
  /**
   * Objects that can be transformed by affine transformations.
   */
  internal interface ITransform
  {
    /// <summary>
    /// The overloads taking an extra Affine apply the change with respect to that external
    /// transformation; the Vector overloads rotate about the given point.
    /// </summary>
    void Transform(Affine by);
    void Transform(Affine by, Affine ext);
    void Shift(Vector by);
    void Shift(Vector by, Affine ext);
    void RotateX(double angle);
    void RotateX(double angle, Affine ext);
    void RotateX(double angle, Vector pointAbout);
    void RotateY(double angle);
    void RotateY(double angle, Affine ext);
    void RotateY(double angle, Vector pointAbout);
    void RotateZ(double angle);
    void RotateZ(double angle, Affine ext);
    void RotateZ(double angle, Vector pointAbout);
    void Scale(double by);
    void Scale(double by, Affine ext);
    void Scale(Vector by);
    void Scale(Vector by, Affine ext);
  }

  /**
   * Objects that can be written to and restored from a buffer.
   */
  internal interface OpenCLBinding
  {
    /// <summary>
    /// BufferSize gives the number of doubles the object occupies, so a caller can size the array
    /// before FillBuffer.
    /// </summary>
    int BufferSize();
    /// <summary>
    /// FillBuffer writes from startPos on and returns an int, and RestoreObject reads the same
    /// layout back, so both must agree on order and length.
    /// </summary>
    int FillBuffer(int startPos, ref double[] buffer);
    void RestoreObject(int startPos, double[] buffer);
  }

  /**
   * Entities of a simulation.
   */
  internal interface SimulationEntity
  {
    void Initialize(int _id);
    bool IsValid();
  }
}
