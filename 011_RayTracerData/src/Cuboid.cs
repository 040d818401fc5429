/*
 * Represents a box as a corner point plus three edge vectors, so an affine transform can turn it
 * into any parallelepiped while its extents stay computable from the eight corners.
 */
using RTMath;

namespace RayTracerData
{
    public class Cuboid
    {
        Vector origin;
        Vector xVector;
        Vector yVector;
        Vector zVector;

        public Cuboid()
            : this(new Vector(), new Vector())
        {
        }

        public Cuboid(Vector minExtents, Vector maxExtents)
        {
            origin = new Vector(minExtents);
            Vector d = maxExtents - minExtents;
            xVector = new Vector(d.X, 0.0, 0.0);
            yVector = new Vector(0.0, d.Y, 0.0);
            zVector = new Vector(0.0, 0.0, d.Z);
        }

        public void FindExtents(ref Vector minExtents, ref Vector maxExtents)
        {
            // Both arguments must already be vectors, because they are overwritten in place. They
            // start at the origin corner. The seven other corners are built from edge sums, with
            // d6 the far corner (origin plus all three edges), and each coordinate of each corner
            // then widens the min and max.
            minExtents.Set(origin);
            maxExtents.Set(origin);

            Vector[] d = new Vector[7];
            d[0] = origin + xVector;
            d[1] = origin + yVector;
            d[2] = origin + zVector;

            d[3] = d[0] + yVector;
            d[4] = d[0] + zVector;
            d[5] = d[1] + zVector;
            d[6] = d[5] + xVector;

            for (int i = 0; i < 7; i++)
                for (int j = 0; j < 3; j++)
                {
                    if (d[i][j] < minExtents[j])
                        minExtents[j] = d[i][j];
                    if (d[i][j] > maxExtents[j])
                        maxExtents[j] = d[i][j];
                }
        }

        public void Transform(Affine by)
        {
            origin = by.ApplyTransformation(origin, true);
            // The origin is mapped with the flag true and the edges with false, the same flag
            // GetPartialDerivatives uses for derivative vectors.
            xVector = by.ApplyTransformation(xVector, false);
            yVector = by.ApplyTransformation(yVector, false);
            zVector = by.ApplyTransformation(zVector, false);
        }
    }
}
