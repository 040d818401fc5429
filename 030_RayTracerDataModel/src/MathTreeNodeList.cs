using System.Collections.Generic;

namespace RayTracerDataModel {

  /// <summary>
  /// List of the MathTreeNode elements
  /// </summary>
  /// <typeparam name="T">type of vector tested by NodeInteractWithVector method</typeparam>
  public class MathTreeNodeList<T> : List<MathTreeNode<T>> where T : MathTreeNodeInterface {
    /// <summary>
    /// Adds another tree node
    /// </summary>
    /// <param name="value">to be added</param>
    /// <returns>The list item</returns>
    public MathTreeNode<T> Add(T value) {
      // Wraps the value in a new final node and returns that node, so the caller can hold a
      // reference to it.
      MathTreeNode<T> node = new MathTreeNode<T>(value);
      base.Add(node);
      return node;
    }
  }
}
