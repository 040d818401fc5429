/*
 * Flattens an indexed triangle mesh into one list of doubles for a ray tracer. Pack first computes
 * each triangle's bounding box and box center. It then has Build lay out a bounding volume
 * hierarchy in depth-first order, with Split reordering one shared order array in place using a
 * binned surface-area cost. Leaves refer to ranges of that reordered array, so Pack writes the
 * index triples only after Build, in final order, followed by coordinates, normals, the node count
 * and the nodes.
 */
using System;
using System.Collections.Generic;

namespace RayTracerOpenCL
{
    public static class TriangleMeshData
    {
        // Triangle, vertex, normal and node data packed contiguously.
        public const int NodeSize = 9; // minX minY minZ maxX maxY maxZ next triangleOffset triangleCount
        const int LeafSize = 4;
        const int Bins = 12;
        const double Padding = 2e-5;

        public static List<double> Pack(int triangleCount, int[] indices, double[] coordinates, double[] normals)
        {
            // Normals must be at least as long as coordinates, because one normal triple is copied
            // per vertex. Coordinates beyond a multiple of 3 fall outside vertexCount and are
            // dropped.
            if (triangleCount <= 0 || indices == null || coordinates == null || normals == null ||
                indices.Length < triangleCount * 3 || normals.Length < coordinates.Length)
                throw new InvalidOperationException("triangle mesh without data");
            int vertexCount = coordinates.Length / 3;

            Box[] boxes = new Box[triangleCount];
            // One array per axis holding the center of each triangle's box, not the vertex
            // centroid.
            double[][] centers = { new double[triangleCount], new double[triangleCount], new double[triangleCount] };
            // Starts as the identity permutation; Split permutes it, and leaf offsets index into
            // it.
            int[] order = new int[triangleCount];
            for (int t = 0; t < triangleCount; t++)
            {
                Box box = Box.Empty;
                for (int i = 0; i < 3; i++)
                {
                    int v = indices[t * 3 + i];
                    if (v < 0 || v >= vertexCount)
                        throw new InvalidOperationException("triangle mesh: vertex index out of range");
                    box.Add(coordinates[v * 3], coordinates[v * 3 + 1], coordinates[v * 3 + 2]);
                }
                boxes[t] = box;
                centers[0][t] = (box.MinX + box.MaxX) / 2;
                centers[1][t] = (box.MinY + box.MaxY) / 2;
                centers[2][t] = (box.MinZ + box.MaxZ) / 2;
                order[t] = t;
            }

            List<double> nodes = new List<double>();
            Build(nodes, boxes, centers, order, 0, triangleCount);

            // The 3 covers the two counts written now and the node count written after the
            // triangles.
            List<double> data = new List<double>(3 + triangleCount * 3 + coordinates.Length * 2 + nodes.Count);
            data.Add(triangleCount);
            data.Add(vertexCount);
            foreach (int t in order)
            {
                data.Add(indices[t * 3]);
                data.Add(indices[t * 3 + 1]);
                data.Add(indices[t * 3 + 2]);
            }
            for (int i = 0; i < vertexCount * 3; i++) data.Add(coordinates[i]);
            for (int i = 0; i < vertexCount * 3; i++) data.Add(normals[i]);
            data.Add(nodes.Count / NodeSize);
            data.AddRange(nodes);
            return data;
        }

        static void Build(List<double> nodes, Box[] boxes, double[][] centers, int[] order, int first, int count)
        {
            // middle bounds only the centers, so bins span where centers lie rather than the full
            // triangle extents.
            Box box = Box.Empty, middle = Box.Empty;
            for (int i = first; i < first + count; i++)
            {
                int t = order[i];
                box.Add(boxes[t]);
                middle.Add(centers[0][t], centers[1][t], centers[2][t]);
            }
            int node = nodes.Count;
            // Padding widens each side by 2e-5, so even a flat, axis-aligned group gets a box at
            // least 4e-5 thick. The last three slots are filled in below.
            nodes.AddRange(new double[] {
                box.MinX - Padding, box.MinY - Padding, box.MinZ - Padding,
                box.MaxX + Padding, box.MaxY + Padding, box.MaxZ + Padding, 0, 0, 0 });
            // Leaves store an offset and count into the reordered triangles. Interior nodes keep 0
            // in both slots, and their left child is always the very next node.
            if (count <= LeafSize)
            {
                nodes[node + 7] = first;
                nodes[node + 8] = count;
            }
            else
            {
                int left = Split(boxes, centers, order, first, count, middle);
                Build(nodes, boxes, centers, order, first, left);
                // The right child starts at the index the left subtree's next slot holds.
                Build(nodes, boxes, centers, order, first + left, count - left);
            }
            // Written only after both subtrees are emitted, so a traversal that misses this box
            // can jump past the whole subtree. For the root, this equals the total node count.
            nodes[node + 6] = nodes.Count / NodeSize; // index of the node after this subtree
        }

        static int Split(Box[] boxes, double[][] centers, int[] order, int first, int count, Box middle)
        {
            double[] low = { middle.MinX, middle.MinY, middle.MinZ };
            double[] high = { middle.MaxX, middle.MaxY, middle.MaxZ };
            // An axis of -1 means no split with both sides non-empty was found.
            int axis = -1, bestBin = 0;
            double best = double.MaxValue;
            Box[] binBox = new Box[Bins];
            int[] binCount = new int[Bins];
            double[] rightArea = new double[Bins];
            for (int a = 0; a < 3; a++)
            {
                double extent = high[a] - low[a];
                // Skips axes where all centers coincide, which would otherwise divide by zero in
                // Bin.
                if (extent <= 1e-12) continue;
                for (int b = 0; b < Bins; b++) { binBox[b] = Box.Empty; binCount[b] = 0; }
                for (int i = first; i < first + count; i++)
                {
                    int b = Bin(centers[a][order[i]], low[a], extent);
                    binBox[b].Add(boxes[order[i]]);
                    binCount[b]++;
                }
                Box r = Box.Empty;
                // Builds suffix areas, so rightArea[b] is the area of bins b..Bins-1. Empty bins
                // are skipped, and an empty union has area 0.
                for (int b = Bins - 1; b > 0; b--)
                {
                    if (binCount[b] > 0) r.Add(binBox[b]);
                    rightArea[b] = r.Area;
                }
                Box l = Box.Empty;
                int leftCount = 0;
                for (int b = 0; b < Bins - 1; b++)
                {
                    if (binCount[b] > 0) l.Add(binBox[b]);
                    leftCount += binCount[b];
                    if (leftCount == 0 || leftCount == count) continue;
                    // Surface-area heuristic: area times count on each side. The parent's area is
                    // the same for every candidate, so it is left out.
                    double cost = l.Area * leftCount + rightArea[b + 1] * (count - leftCount);
                    if (cost < best) { best = cost; axis = a; bestBin = b; }
                }
            }
            // Fallback when every axis is degenerate: the order is left untouched and the range is
            // halved, e.g. 7 triangles give 3 and 4.
            if (axis < 0) return count / 2;
            int middleIndex = first;
            // In-place partition moving triangles in bins up to bestBin to the front. It
            // recomputes the same bins as the sweep, so both sides match the chosen cost.
            for (int i = first; i < first + count; i++)
                if (Bin(centers[axis][order[i]], low[axis], high[axis] - low[axis]) <= bestBin)
                {
                    int swap = order[middleIndex]; order[middleIndex] = order[i]; order[i] = swap;
                    middleIndex++;
                }
            return middleIndex - first;
        }

        static int Bin(double value, double low, double extent)
        {
            // With low 0 and extent 10, value 5 goes to bin 6. Value 10 gives 12 and is clamped to
            // 11.
            int b = (int)((value - low) / extent * Bins);
            return b < 0 ? 0 : b >= Bins ? Bins - 1 : b;
        }

        struct Box
        {
            internal double MinX, MinY, MinZ, MaxX, MaxY, MaxZ;
            /// <summary>
            /// Inverted bounds, so the first Add sets both min and max. Area reads 0 until a point
            /// is added.
            /// </summary>
            internal static Box Empty { get { return new Box { MinX = double.MaxValue, MinY = double.MaxValue, MinZ = double.MaxValue, MaxX = double.MinValue, MaxY = double.MinValue, MaxZ = double.MinValue }; } }
            internal void Add(double x, double y, double z)
            {
                if (x < MinX) MinX = x; if (y < MinY) MinY = y; if (z < MinZ) MinZ = z;
                if (x > MaxX) MaxX = x; if (y > MaxY) MaxY = y; if (z > MaxZ) MaxZ = z;
            }
            /// <summary>
            /// Adding the two corners is enough to cover the whole box.
            /// </summary>
            internal void Add(in Box other) { Add(other.MinX, other.MinY, other.MinZ); Add(other.MaxX, other.MaxY, other.MaxZ); }
            internal double Area
            {
                get
                {
                    double dx = MaxX - MinX, dy = MaxY - MinY, dz = MaxZ - MinZ;
                    // Half the surface area, which is enough because costs are only compared with
                    // each other.
                    return dx >= 0 ? dx * dy + dy * dz + dz * dx : 0;
                }
            }
        }
    }
}
