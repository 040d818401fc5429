using System;

namespace RayTracerDataModel {
  /// <summary>
  /// Tree of math expression stored in MathTreeNode.
  /// The MathTree class specifies operations OR and AND used in nodes.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class MathTree<T> : MathTreeNode<T> where T : MathTreeNodeInterface {
    /// <summary>
    /// Tree node - can be with childs
    /// </summary>
    /// <param name="_operation">operation performed on all node leafs </param>
    /// <param name="nodes">node leafs</param>
    public MathTree(Func<double, double, double> _operation, params T[] nodes)
        : base(_operation, nodes) {
    }
    /// <summary>
    /// Final node of the tree
    /// </summary>
    /// <param name="_value"> type T node</param>
    public MathTree(T _value) : base(_value) { }

    /// <summary>
    /// Logical AND of two values
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    static public double LogicalAnd(double a, double b) {
      // On signed values min acts as intersection: the result is non-negative only when both
      // inputs are.
      return Math.Min(a, b);
    }
    /// <summary>
    /// Logical OR of two values
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    static public double LogicalOr(double a, double b) {
      // Max acts as union: the result is non-negative when either input is.
      return Math.Max(a, b);
    }
  }
}
