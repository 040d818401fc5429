/*
 * Requires settable vertex coordinates, normals, a polygon count and vertex indices.
 */
namespace GeometryDefinitions
{
    public interface IFacePolygons
    {
        double[] VertexCoords { get; set; }
        double[] VertexNormals { get; set; }
        int PolygonCount { get; set; }
        int[] VertexIndices { get; set; }
    }
}
