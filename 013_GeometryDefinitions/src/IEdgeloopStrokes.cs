/*
 * Declares a read/write list of double arrays named EdgeloopStrokes for implementers.
 */
using System.Collections.Generic;

namespace GeometryDefinitions
{
    public interface IEdgeloopStrokes
    {
        List<double[]> EdgeloopStrokes { get; set; }
    }
}
