using System;

namespace LSCore
{
    internal class Triangle
    {
        public Vector3D a, b, c;

        public Triangle(Vector3D aa,Vector3D bb, Vector3D cc)
        {

            a = aa; b = bb; c = cc;
        }

        /// <summary>
        /// The normal's sign follows the vertex order a, b, c, and swapping two vertices flips it.
        /// Collinear vertices give a zero cross product, and normalizing that yields NaN
        /// components.
        /// </summary>
        public Vector3D GetNormalVector()
        {
            Vector3D ab = FXMath.Vector(a,b);
            Vector3D ac = FXMath.Vector(a,c);

            Vector3D normal = FXMath.Cross(ab, ac);

            // Since we take the cross product of 2 vectors to find the normal,
            // we will get a resulting normal that is longer than 1.
            // Therefore, we need to normalize the normal before we use it.
            // We create a function to normalize the normal so we don't have to
            // do this same seqence of calculations over and over again.
            normal = FXMath.Normalize(normal);

            return normal;

        }

    }
}
