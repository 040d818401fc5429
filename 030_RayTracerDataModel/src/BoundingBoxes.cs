/*
 * Decides whether a point counts as positive. BoundsTree combines signed surface values from
 * BoundsBase leaves using a supplied operation through the MathTree evaluation, then compares the
 * result with zero. BoundingBox instead tests the point axis by axis against a Box, requiring it
 * to be inside or outside on each axis.
 */
using System;

namespace RayTracerDataModel {
  public class BoundsTree : MathTree<BoundsBase> {
    public BoundsTree(Func<double, double, double> _operation, params BoundsBase[] bounds)
        : base(_operation, bounds) {
    }
    public BoundsTree(BoundsBase bound) : base(bound) { }
    public bool IsPositive(DifVector position) {
      // Zero counts as positive, so a point lying exactly on a boundary passes.
      return OperationResult(position) >= 0;
    }
  }

  public class BoundsBase : MathTreeNodeInterface {
    private int sign;
    private SurfaceGeometry surface;
    public BoundsBase(SurfaceGeometry _surface, int _sign = +1) {
      surface = _surface;
      // Reduces the sign to -1, 0 or +1; for example -5 becomes -1, and a sign of 0 makes the leaf
      // evaluate to 0.
      sign = _sign == 0 ? 0 : _sign / Math.Abs(_sign);
    }
    public double NodeInteractWithVector(DifVector v) {
      return surface.EvaluateFunction(v) * sign;
    }
  }

  public class BoundingBox {
    Box limits;
    int[] signs;
    public BoundingBox(Box _limits, int xSign = +1, int ySign = +1, int zSign = +1) {
      limits = _limits;
      signs = new int[3];
      signs[0] = xSign == 0 ? 0 : xSign / Math.Abs(xSign);
      signs[1] = ySign == 0 ? 0 : ySign / Math.Abs(ySign);
      signs[2] = zSign == 0 ? 0 : zSign / Math.Abs(zSign);
    }
    public bool PointIsPositive(DifVector point) {
      bool positive = true;
      for(int i = 0; i < 3; i++) {
        // An axis with sign 0 is skipped and adds no constraint; if all three signs are 0, every
        // point is positive.
        if(signs[i] > 0) {
          positive &= limits.PointIsInside(point, i);
        } else if(signs[i] < 0) {
          positive &= !limits.PointIsInside(point, i);
        }
      }
      return positive;
    }
  }
}
