/*
 * Holds a mutable 3D point or direction as three doubles, set to zero, to given values or from an
 * array's first three entries, and copied out by ToArray.
 */
using System;

namespace LSCore
{
    internal class Vector3D
    {
        public Double x, y, z;

        public Vector3D()
        {
            x = 0; y = 0; z = 0;
        }

        public Vector3D(Double xx,Double yy,Double zz)
        {
            x = xx; y = yy; z = zz;
        }

        public Vector3D(Double[] xyz)
        {
            x = xyz[0]; y = xyz[1]; z = xyz[2];
        }

        public Double[] ToArray()
        {
            return new Double[] { x, y, z };
        }
    }
}
