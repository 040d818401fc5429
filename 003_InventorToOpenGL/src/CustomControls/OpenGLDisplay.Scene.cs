/*
 * Turns an assembly tree into display geometry and draws highlights over it. Setting
 * SceneDefinition walks every part of every sub-assembly and fits one bounding box over all face
 * and edge coordinates. It keeps the box's centre and a scale factor, which Point applies to model
 * faces, edge loops, selected faces, selected edges and ray segments, so all of them line up in
 * one normalised space. Model triangles and lines are built once per assignment, while
 * DrawRaysAndSelection rebuilds the selection and ray geometry on every call.
 */
using GeometryDefinitions;
using OpenTK.Graphics.OpenGL;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace CustomControls
{
    /// <summary>
    /// The exported model (faces as triangles, edge loops as lines), the traced rays and the
    /// highlighted faces. All are moved and scaled by the model's bounding box, so the model fills
    /// the view around the orbit target.
    /// </summary>
    public partial class OpenGLDisplay
    {
        private Assembly sceneDefinition;
        private double[] rays;
        /// <summary>
        /// Centre of the bounding box and the factor that maps its largest extent to 2 units; both
        /// keep their last values when a new scene has fewer than three coordinates.
        /// </summary>
        private double[] center = new double[3];
        private double scale = 1;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Assembly SceneDefinition
        {
            get => sceneDefinition;
            set
            {
                sceneDefinition = value;
                var polygons = new List<IFacePolygons>();
                var strokes = new List<IEdgeloopStrokes>();
                if (value != null) Collect(value, polygons, strokes);
                // Face vertices and edge-loop points are measured together, each array read as
                // consecutive x, y, z triples.
                var coords = polygons.Where(p => p.VertexCoords != null).SelectMany(p => p.VertexCoords)
                    .Concat(strokes.Where(e => e.EdgeloopStrokes != null).SelectMany(e => e.EdgeloopStrokes).SelectMany(c => c)).ToArray();
                if (coords.Length >= 3)
                {
                    double size = 0;
                    for (int axis = 0; axis < 3; axis++)
                    {
                        // Example: x from 0 to 40, y from 0 to 10 and z from 0 to 5 give centre
                        // (20, 5, 2.5), size 40 and scale 0.05, so the corner (40, 10, 5) maps to
                        // (1, 0.25, 0.125).
                        var values = Enumerable.Range(0, coords.Length / 3).Select(i => coords[i * 3 + axis]).ToArray();
                        center[axis] = (values.Min() + values.Max()) / 2;
                        size = System.Math.Max(size, values.Max() - values.Min());
                    }
                    // When every point coincides, size stays 0 and scale falls back to 1 instead
                    // of dividing by zero.
                    scale = size > 0 ? 2 / size : 1;
                }
                Faces = polygons.SelectMany(p => Triangles(p, Color.LightSteelBlue)).ToList();
                Wireframe = strokes.SelectMany(Lines).ToList();
                Invalidate();
            }
        }

        /// <summary>Ray segments: x, y, z of the start and of the end point of each segment, in model coordinates.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double[] Rays
        {
            get => rays;
            set { rays = value; Invalidate(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IFacePolygons> SelectedFaces { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IEdgeloopStrokes> SelectedEdges { get; set; }

        private static void Collect(Assembly assembly, List<IFacePolygons> polygons, List<IEdgeloopStrokes> strokes)
        {
            foreach (var part in assembly.Parts)
            {
                // Each face and feature goes into both lists, so it contributes both its triangles
                // and its edge lines.
                polygons.AddRange(part.Faces); strokes.AddRange(part.Faces);
                polygons.AddRange(part.Features); strokes.AddRange(part.Features);
            }
            foreach (var sub in assembly.SubAssemblies) Collect(sub, polygons, strokes);
        }

        private OpenGLPoint Point(double[] coords, int index) =>
            new OpenGLPoint((coords[index] - center[0]) * scale, (coords[index + 1] - center[1]) * scale, (coords[index + 2] - center[2]) * scale);

        private IEnumerable<OpenGLTriangle> Triangles(IFacePolygons polygons, Color color)
        {
            if (polygons?.VertexCoords == null || polygons.VertexIndices == null) yield break;
            // Indices are read in threes, and each index times 3 is the offset of its x in
            // VertexCoords, so indices 0, 2, 5 read offsets 0, 6 and 15; one or two trailing
            // indices are skipped.
            for (int i = 0; i + 2 < polygons.VertexIndices.Length; i += 3)
                yield return new OpenGLTriangle(Point(polygons.VertexCoords, polygons.VertexIndices[i] * 3),
                    Point(polygons.VertexCoords, polygons.VertexIndices[i + 1] * 3), Point(polygons.VertexCoords, polygons.VertexIndices[i + 2] * 3), color);
        }

        private IEnumerable<OpenGLLine> Lines(IEdgeloopStrokes edges)
        {
            if (edges?.EdgeloopStrokes == null) yield break;
            // Each loop is a polyline of xyz triples joined point to point; i + 5 < Length needs a
            // following point, so 4 points (12 values) give 3 lines, and the loop closes only if
            // its last point repeats the first.
            foreach (var loop in edges.EdgeloopStrokes)
                for (int i = 0; i + 5 < loop.Length; i += 3)
                    yield return new OpenGLLine(Point(loop, i), Point(loop, i + 3));
        }

        private void DrawRaysAndSelection()
        {
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Triangles);
            GL.Color3(Color.Orange);
            // Selected faces are triangulated again on each draw with the current centre and
            // scale, and are always filled.
            foreach (var tri in (SelectedFaces ?? new List<IFacePolygons>()).SelectMany(f => Triangles(f, Color.Orange)))
            {
                GL.Vertex3(tri.vertex1.x, tri.vertex1.y, tri.vertex1.z);
                GL.Vertex3(tri.vertex2.x, tri.vertex2.y, tri.vertex2.z);
                GL.Vertex3(tri.vertex3.x, tri.vertex3.y, tri.vertex3.z);
            }
            GL.End();
            GL.Begin(PrimitiveType.Lines);
            GL.Color3(Color.Yellow);
            foreach (var line in (SelectedEdges ?? new List<IEdgeloopStrokes>()).SelectMany(Lines))
            {
                GL.Vertex3(line.start.x, line.start.y, line.start.z);
                GL.Vertex3(line.end.x, line.end.y, line.end.z);
            }
            // Rays share the open line batch with the selected edges; each segment takes 6 values,
            // and a trailing partial segment is skipped.
            GL.Color3(Color.Red);
            for (int i = 0; rays != null && i + 5 < rays.Length; i += 6)
            {
                var start = Point(rays, i);
                var end = Point(rays, i + 3);
                GL.Vertex3(start.x, start.y, start.z);
                GL.Vertex3(end.x, end.y, end.z);
            }
            GL.End();
        }
    }
}
