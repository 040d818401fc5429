using System;

namespace RayTracerDataModel {

  /// <summary>
  ///  Node in the mathematical expression tree.
  ///  It can be either final node (IsFinalNode() == true), then it calls method NodeInteractWithVector() of the stored object in the value attribute of type T.
  /// Alternatively it performs the operation on the results of all childnodes.
  /// </summary>
  /// <typeparam name="T"> node data type. Children of the node must have the same node data type.</typeparam>
  public class MathTreeNode<T> where T : MathTreeNodeInterface {
    // attributes ------------------
    // operation is performed on pair of results of the childs
    protected Func<double, double, double> operation;
    // list of the childs, if null then the node is final
    protected MathTreeNodeList<T> children;
    // if the node is final the object is stored in value, value.NodeInteractWithVector(v) is called
    protected T value;


    /// <summary>
    /// Final node
    /// </summary>
    /// <param name="_value"> value of main node (type T) - value.NodeInteractWithVector(v) is called</param>
    public MathTreeNode(T _value) {
      operation = null;
      children = null;
      value = _value;
    }
    /// <summary>
    /// Branch node
    /// </summary>
    /// <param name="_operation"> operation performed on all nodes</param>
    /// <param name="nodes"> node children of mainnode </param>
    public MathTreeNode(Func<double, double, double> _operation, params T[] nodes) {
      operation = _operation;
      children = new MathTreeNodeList<T>();
      for(int i = 0; i < nodes.Length; i++) {
        children.Add(nodes[i]);
      }
    }

    /// <summary>
    /// Is this node final (without children)?
    /// </summary>
    /// <returns> true if the node has no list of childs</returns>
    public bool IsFinalNode() {
      // A branch made with zero children still has a list, so it is not final.
      return children == null;
    }

    /// <summary>
    /// Adds the next node to this node
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public MathTreeNode<T> Add(T value) {
      // Only branch nodes accept children; this holds even for a branch that has none yet.
      if(IsFinalNode()) {
        throw new MathTreeException("trying to add an object to final node");
      }
      return children.Add(value);
    }

    /// <summary>
    /// Calls the operation or calls the value.NodeInteractWithVector(v).
    /// </summary>
    /// <param name="v"></param>
    /// <returns> Result of the operation in individual nodes.
    /// </returns>
    public double OperationResult(DifVector v) {
      // A final node delegates to its stored object, and operation is never used here.
      if(IsFinalNode()) {
        return value.NodeInteractWithVector(v);
      }
      // A branch with no children gives 0. A single child returns its own result unchanged. More
      // children fold left to right, for example op(op(c0, c1), c2).
      double result = children.Count > 0 ? children[0].OperationResult(v) : 0;
      for(int i = 1; i < children.Count; i++) {
        result = operation(result, children[i].OperationResult(v));
      }
      return result;
    }
  }
}
