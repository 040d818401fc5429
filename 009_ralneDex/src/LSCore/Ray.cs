using System.Linq;



namespace LSCore
{
    /// <summary>
    /// Holds one ray. end stays null until CheckIntersectionWith finds a hit inside the triangle.
    /// </summary>
    internal class Ray
    {
        public Vector3D origin, direction, end;
        public Ray(Vector3D Origin,Vector3D Direction)
        {
            origin = Origin;
            direction = Direction;
        }

        public void CheckIntersectionWith(Triangle vPoly)
        {
            Vector3D normal = new Vector3D();
            double originDistance = 0;

            // Scales a copy of the direction, so direction itself keeps its length across calls.
            // Only hits within 1000 times that length of origin are found.
            Vector3D scaled = new Vector3D(direction.x * 1000, direction.y * 1000, direction.z * 1000);

            // The test segment runs from origin to origin + scaled. The plane test needs its
            // two endpoints on opposite sides.
            Vector3D[] Line = { origin, new Vector3D(origin.x + scaled.x, origin.y + scaled.y, origin.z + scaled.z) };

             //get polygon's normal
            normal = vPoly.GetNormalVector();

            // First check if our line intersected the polygons plane.  To do this we need to find a point
            // on the plane that we can test.  Since we have a triangle, we just use the first vertex.
            if(!FXMath.IntersectedPlane(vPoly, Line, ref normal, ref originDistance)) return;

           // IntersectedPlane() finds the distance from the origin that our plane is by getting the normal
           // of the plane and a point on that plane (the first vertex of the triangle).  Notice that
           // we pass in normal and originDistance by reference.  That means that any changes made to 
           // those variables gets changed in the calling function too, so after we call that function
           // we have those variables already filled in with the normalized normal of the plane
           // and the original distance the plane is from the origin.

           // There is a real good chance that our line will intersect the current plane, but it's
           // likely that that intersection point is ouside of the triangle's side, so we need to do more tests.
           // At this point we have the normal of the plane, so now we need to find the intersection point.

           // Find the intersection point of the line and plane
           Vector3D intersection = FXMath.IntersectionPoint(normal, Line, originDistance);

           // Now that we have the intersection point, we need to test if it's inside the triangle.

           // Let's use the intersection point to test if there is
           // an intersection point inside the triangle.

            if (FXMath.InsidePolygon(intersection, vPoly, 3))
            {
                // end is only written on a hit, and a miss leaves any earlier value in place.
                end = intersection;
            }
        }
    }
}
