using System;
using System.Linq;


namespace LSCore
{
    static class FXMath
    {

        // Vector substraction x-x
        // [p1.x - p2.x,p1.y - p2.y,p1.z - p2.z]
        public static Vector3D Vector(Vector3D p1, Vector3D p2)
        {
            // Returns p1 minus p2, the vector pointing from p2 to p1. Vector(a, b) therefore
            // points from b to a.
            return new Vector3D(p1.x - p2.x, p1.y - p2.y, p1.z - p2.z);
        }

        // Cross Product
        // [v1.y * v2.z - v1.z * v2.y, v1.z * v2.x - v1.x * v2.z, v1.x * v2.y - v1.y * v2.x]
        public static Vector3D Cross(Vector3D v1, Vector3D v2)
        {
            return new Vector3D((v1.y * v2.z) - (v1.z * v2.y), (v1.z * v2.x) - (v1.x * v2.z), (v1.x * v2.y) - (v1.y * v2.x));
        }

        /// <summary>
        /// The result is cast to float, so only about seven significant digits survive. Normalize
        /// and the angle test inherit this precision.
        /// </summary>
        public static float Magnitude(Vector3D v)
        {
            return (float)((Math.Sqrt((v.x * v.x) + (v.y * v.y) + (v.z * v.z))));
        }

        /// <summary>
        /// Divides the passed vector in place and returns the same instance, so any other holder of
        /// v sees the change. A zero vector gives NaN components.
        /// </summary>
        public static Vector3D Normalize(Vector3D v)
        {
            float magnitude = Magnitude(v);			// Get the magnitude of our normal
            // Now that we have the magnitude, we can divide our vector by that magnitude.
            // That will make our vector a total length of 1.  
            v.x /= magnitude;
            v.y /= magnitude;
            v.z /= magnitude;
            return v;
        }

        //This determines if a polygon (triangle) is intersected by a ray/line and returns true or 
        //false to declare success.  The first parameter is the triangle, then the next parameter is the 
        //line or ray.  We pass in a reference to the normal of the polygon and
        //return the distance of the plane from the origin in originDistance.
        public static bool IntersectedPlane(Triangle vTriangle,Vector3D[] vLine, ref Vector3D vNormal, ref double originDistance)
        {
            double distance1 = 0, distance2 = 0;								// The distances from the 2 points of the line from the plane

            // Any normal passed in is replaced by the triangle's unit normal.
            vNormal = vTriangle.GetNormalVector();

            // First thing we do to find the intersection of a plane and a line is to make sure
            // the 2 points that make up the line are on either side of the plane.  If they are,
            // that means that it must have intersected the plane somewhere in it's path.
            // We can find the distance of each point from the plane by using the plane equation.

            // Let's store the distance from the 2 points on the line to the plane.
            // In the PlaneDistance() function, we have our plane equation (Ax + By + Cz + D = 0).
            originDistance = PlaneDistance(vNormal, vTriangle.a);

            // With a unit normal these are the signed distances of the two endpoints from the
            // plane. A product of zero, from an endpoint lying exactly on the plane, counts as no
            // intersection.
            distance1 = ((vNormal.x * vLine[0].x) + (vNormal.y * vLine[0].y) + (vNormal.z * vLine[0].z) + originDistance);
            distance2 = ((vNormal.x * vLine[1].x) + (vNormal.y * vLine[1].y) + (vNormal.z * vLine[1].z) + originDistance);

            // Check for a true intersection between the 2 points.
            // This is done by checking if the signs of the distances are different.
            // If we times 2 numbers that are the same, they will always come out positive.
            // If one of the numbers is negative, then we know that it crossed over the plane somewhere.
            // If we times them together and it's negative, we know that the numbers were different, thus an intersection was found.
            if (distance1 * distance2 >= 0)
                return false;

            // Otherwise, an interesection must have been found
            return true;
        }

        /// <summary>
        /// Returns D of the plane equation, −(n·p). Example: normal (0,0,1) through point (0,0,5)
        /// gives −5, so points with z = 5 satisfy n·x + D = 0.
        /// </summary>
        public static double PlaneDistance(Vector3D Normal, Vector3D Point)
        {
            double distance = 0;

            // To calculate the distance from a plane, we need to use the plane equation:
            // 
            //			Ax + By + Cz + D = 0
            //
            // A = Normal.x, B = Normal.y, C = Normal.z;

            distance = -((Normal.x * Point.x) + (Normal.y * Point.y) + (Normal.z * Point.z));

            // Return the distance
            return distance;
        }

        // This finds the intersection point of the line and plane
        public static Vector3D IntersectionPoint(Vector3D vNormal, Vector3D[] vLine, double distance)
        {
            // Example: segment (0,0,0) to (0,0,10), normal (0,0,1), distance −5. This gives
            // Numerator = 5, Denominator = 1, dist = 5 and the point (0,0,5).
            Vector3D vPoint = new Vector3D(), vLineDir = new Vector3D();		// Variables to hold the point and the line's direction
            // When the line runs parallel to the plane, the start point is returned. Callers
            // cannot tell this apart from a hit at the start.
            double Numerator = 0, Denominator = 0, dist = 0;	// Here are our equation variables

            // Let's find the line's direction vector, then normalize it
            vLineDir = Vector(vLine[1], vLine[0]);
            // Normalized so that dist is a length along the line, in the same units as the
            // coordinates.
            vLineDir = Normalize(vLineDir);

            // Use the plane equation with the normal and the line
            Numerator = -(vNormal.x * vLine[0].x + vNormal.y * vLine[0].y + vNormal.z * vLine[0].z + distance);

            // Let's make sure our numbers are valid and won't cause NAN errors
            Denominator = Dot(vNormal, vLineDir);

            // Although very rare, we need to check if Denominator ever equals 0.  If it does, it means
            // that the line is perfectly perpendicular to the normal, thus it will never intersect (NAN)
            if (Denominator == 0)				// Check so we don't divide by 0
                return vLine[0];				// Return an arbitrary point on the line

            // Divide to get the multiplying (percentage) factor
            dist = Numerator / Denominator;

            // Now, like we said above, we times the dist by the vector, then add our arbitrary point.
            vPoint.x = (float)(vLine[0].x + (vLineDir.x * dist));
            // Like x, the y and z results pass through float, which drops precision on large
            // coordinates.
            vPoint.y = (float)(vLine[0].y + (vLineDir.y * dist));
            vPoint.z = (float)(vLine[0].z + (vLineDir.z * dist));

            return vPoint;											// Return the intersection point
        }

        // This checks if a line intersects with a polygon
        // Pass in the polygon, the line points and the # of verticies in the polygon.
        // The polygon points should be in ORDER!!!!
        //vLine - the start and end of the tested line
        //vPoly - one triangle to be tested


        public static bool IntersectedPolygon(Triangle vPoly,Vector3D[] vLine, int verticeCount)
        {
            // Same steps as Ray.CheckIntersectionWith, but the hit is reported as a bool instead
            // of storing the point.
            Vector3D vNormal = new Vector3D();											// This will hold the polygon normal
            double originDistance = 0;											// This will hold the distance the plane is from the origin

            // First check if our line intersected the polygons plane.  To do this we need to find a point
            // on the plane that we can test.  Since we have a triangle, we just use the first vertex.
            if(!IntersectedPlane(vPoly, vLine, ref vNormal, ref originDistance)) return false;

            // IntersectedPlane() finds the distance from the origin that our plane is by getting the normal
            // of the plane and a point on that plane (the first vertex of the triangle).  Notice that
            // we pass in vNormal and originDistance by reference.  That means that any changes made to 
            // those variables gets changed in the calling function too, so after we call that function
            // we have those variables already filled in with the normalized normal of the plane
            // and the original distance the plane is from the origin.

            // At this point, we know that you have a line that intersects the plane.  We need
            // to now find the intersection point.

            // There is a real good chance that our line will intersect the current plane, but it's
            // likely that that intersection point is ouside of the triangle's side, so we need to do more tests.
            Vector3D vIntersection = IntersectionPoint(vNormal, vLine, originDistance);

            // Now that we have the intersection point, we need to test if it's inside the triangle.
            // We sum the angles between the vectors from the intersection point to each vertex;
            // if they add up to 2 PI, the point is inside the triangle.

            if (InsidePolygon(vIntersection, vPoly, verticeCount)) return true;
            return false;												// There was no collision, so return false
        }

        /// <summary>
        /// Only the triangle's a, b and c are read. For a point in the triangle's plane, the three
        /// angles sum to 2π inside the triangle and to less outside.
        /// </summary>
        public static bool InsidePolygon(Vector3D vIntersection, Triangle Poly, long verticeCount)
        {
            // The threshold is 0.9999 × 2π, about 6.2826 radians.
            const double MATCH_FACTOR = 0.9999;		// Used to cover up the error in floating point
            double Angle = 0;						// Initialize the angle

            // Get the vector from the intersection point to the first point in the triangle.
            // From there, we will calculate the other vectors needed.
            // It doesn't matter what "direction" the vector is (A->B or B->A), as
            // long as we are consistent.
            Vector3D vA = Vector(Poly.a, vIntersection);
            Vector3D vB = Vector(Poly.b, vIntersection);
            Vector3D vC = Vector(Poly.c, vIntersection);

            // Now that we have our vectors, we want to get the angle between each of them.
            // To do this we use the DOT PRODUCT.
            // In our AngleBetweenVectors() function, we take 2 vectors as parameters.  These 2
            // vectors indicate the 2 vectors we want to find the angle between.
            // We then find the magnitude of each vector and times them together (|v1|*|v2|)
            // After that, we divide the dot product of v1 and v2 by that product.
            // That will give us the following equation:
            //
            // theta = arccos( (V . W) / (|v||w|) )
            //
            // Now we use the math library's acos() to find the arc cosine.

            Angle += AngleBetweenVectors(vA, vB);	// Find the angle between vector A and vector B
            // Each angle comes from Acos, so it lies between 0 and π. If the point coincides with
            // a vertex, a zero-length vector makes the angle NaN. The comparison below then fails
            // and the point counts as outside.
            Angle += AngleBetweenVectors(vA, vC);		// Find the angle between vector A and vector C
            Angle += AngleBetweenVectors(vB, vC);		// Find the angle between vector B and vector C

            // If the angle is greater than 2 PI, (360 degrees) then we are inside!
            // Since we are using floating point numbers, we need to account for our
            // precision errors by adding in a small tolerance.  .9999 of 2 PI is the
            // value we need to reach.
            if (Angle >= (MATCH_FACTOR * (2.0 * Math.PI)))
                return true;

            // Otherwise we didn't intersect, so we never hit the polygon!
            return false;
        }

        // Call the dot product with both vectors and divide the result by each vector's magnitude
        public static double AngleBetweenVectors(Vector3D Vector1, Vector3D Vector2)
        {
            // Get the dot product of the vectors
            double dotProduct = Dot(Vector1, Vector2);

            // Get the product of both of the vectors' magnitudes
            double vectorsMagnitude = (Magnitude(Vector1) * Magnitude(Vector2));

            // Return the arc cosine of the (dotProduct / vectorsMagnitude) which is the angle in RADIANS.
            return Math.Acos((double)(dotProduct / vectorsMagnitude));
        }

        // This is used to calculate the dot product
        public static double Dot(Vector3D vVector1, Vector3D vVector2)
        {
            // With two unit vectors the dot product is the cosine of the angle between them.
            return vVector1.x * vVector2.x + vVector1.y * vVector2.y +
                    vVector1.z * vVector2.z;
        }
    }
}
