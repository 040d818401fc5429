/*
 * Turns the scene held by SetScene into wireframe lines: each WholeScene call walks the physical
 * objects and emits the twelve edges of every finite local box.
 */
using System.Collections.Generic;
using System.Drawing;
using OpenGL_Renderer;
using RayTracerOpenCL.OCLDouble;
using Point = OpenGL_Renderer.Point;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Lines of a scene for the debug view: the twelve edges of each object's bounding box in
    /// scene coordinates. Objects without a finite box (conicoids, cones, meshes ...) are left out.
    /// </summary>
    public class SceneVisualisationManager
    {
        private SceneDefinition_OpenCL scene;

        public void SetScene(SceneDefinition_OpenCL scene)
        {
            this.scene = scene;
        }

        public List<Line> WholeScene()
        {
            var lines = new List<Line>();
            // With no scene set, an empty list is returned, not null.
            if (scene == null) return lines;
            foreach (oclPhysicalObject obj in scene.pObjects)
            {
                oclBox box = obj.surfaceGeometry.localBox;
                oclVector a = box.minExtents, b = box.maxExtents;
                // An extent beyond ±1e19 on any axis marks an unbounded box, which is skipped.
                if (a.x < -1e19 || a.y < -1e19 || a.z < -1e19 || b.x > 1e19 || b.y > 1e19 || b.z > 1e19)
                    continue;
                // A detectorID of 0 or more means the object has a detector.
                Color color = obj.detectorID >= 0 ? Color.LimeGreen : Color.SkyBlue;
                double[] xs = { a.x, b.x }, ys = { a.y, b.y }, zs = { a.z, b.z };
                // Each of the four (i, j) pairs fixes two coordinates at min or max and adds the
                // edge along each remaining axis, so 4 × 3 = 12 edges.
                for (int i = 0; i < 2; i++)
                    for (int j = 0; j < 2; j++)
                    {
                        lines.Add(new Line(new Point(xs[0], ys[i], zs[j]), new Point(xs[1], ys[i], zs[j]), color));
                        lines.Add(new Line(new Point(xs[i], ys[0], zs[j]), new Point(xs[i], ys[1], zs[j]), color));
                        lines.Add(new Line(new Point(xs[i], ys[j], zs[0]), new Point(xs[i], ys[j], zs[1]), color));
                    }
            }
            return lines;
        }
    }
}
