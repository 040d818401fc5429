namespace RayTracerDataModel.OpenCLTypes
{
  using RayTracerDataModel;

  public struct clVector
  {
    /// <summary>
    /// w lets a point and a vector share four components, as in homogeneous coordinates.
    /// </summary>
    internal double x;
    internal double y;
    internal double z;
    internal double w;
  };

  public struct clMatrix
  {
    internal clVector v1, v2, v3, v4;
  };

  public struct clAffine
  {
    internal clMatrix m;
    internal clMatrix mi;
    /// <summary>
    /// The two flags sit beside the forward and inverse matrices; the order of fields sets the
    /// struct layout.
    /// </summary>
    internal bool transformed;
    internal bool rotated;
  };

  public struct clBox
  {
    internal clVector minE;
    internal clVector maxE;
    internal bool empty;
  };

  public struct clSurfaceGeometry
  {
    internal clAffine clTransformation;
    internal clBox clLocalBox;

    /**
     * This index refers to an array of surface object lists. The surface object list belongs to the actual surface geometry.
     */
    internal int surfaceIndex;// refers to clBuffer
    internal int bufferStartPos;
    internal int bufferSize;
    /// <summary>
    /// This field is private while the others are internal, so code outside the struct cannot set
    /// it.
    /// </summary>
    private int type;
  };

  public struct clRay
  {
    /// <summary>
    /// status is a short, so the RayStatus value narrows to it; all current members fit in the
    /// short range.
    /// </summary>
    internal short status;
    internal clVector position;
    internal clVector direction;
    internal double flux;

    internal double wavelength;
    internal int mediumId;
    internal int pobjectId;

  /**
   * ID of the source that created the ray.
   */
  internal int sourceId;
  
    internal int propagatedTimes;
    internal int generation;
  };

  public struct clCoating
  {
    internal int coatingIndex; // refers to clBuffer
  };

  public struct clPhysicalObject
  {
    internal int pobjectIndex; // indicates which pobject it is
    internal clSurfaceGeometry surfaceGeometry;
    internal int coatingIndex; // refers to clBuffer
    internal int medium1Index;
    internal int medium2Index;
  };
}
