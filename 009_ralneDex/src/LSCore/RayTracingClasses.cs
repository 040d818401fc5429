using System;
using System.Linq;
using System.Windows.Forms;
using MersenneTwisterThreaded2;
using Inventor;
using System.EnterpriseServices;
using SysaTra;

namespace LSCore
{
    /// <summary>
    /// A ray segment tested against one triangle at a time; end holds the last hit found.
    /// </summary>
    class Ray
    {
        public Vector3D origin;		
        public Vector3D direction;        
        public Vector3D end;		

        public Ray(Vector3D Origin, Vector3D Direction)
        {
            origin = Origin;
            direction = Direction;
        }

        public void CheckIntersectionWith(Triangle vPoly)
        {
            Vector3D vNormal = new Vector3D(); 
            double OriginDistance = 0; 

            // The direction is scaled into a local copy by 1000 on every
            // call; the segment end is origin plus this scaled direction.
            Vector3D scaled = new Vector3D(direction.x * 1000, direction.y * 1000, direction.z * 1000);


            // Plane test works on a finite segment, so a hit farther than the scaled direction
            // length from the origin is not found.
            Vector3D[] Line = new Vector3D[]
            {
                origin,new Vector3D(origin.x+scaled.x,origin.y+scaled.y,origin.z+scaled.z)
            };

            vNormal = vPoly.GetNormalVector();
            //is this line intersect our polyhedron's plane?
            if (!FXMath.IntersectedPlane(vPoly, Line, ref vNormal, ref OriginDistance))
            {
                // No crossing leaves end untouched, so it keeps whatever value it had before this
                // call.
                return;
            }

            //to see if this intersection point is within our polygon
            //first we need to find out intersection point
            //P = A + t(B - A)
            //Our line direction is vB - vA, so we have
            Vector3D vB = FXMath.IntersectionPoint(vNormal, Line, OriginDistance);

            //judge wether the intersection point is within the polygon we uses sum of angle method
            if (FXMath.InsidePolygon(vB, vPoly, 3))
            {
                // end is set only when the point lies inside the triangle; a miss within the plane
                // leaves it unchanged.
                end = vB;
            }
        }
    }



    class Triangle
    {
        public Vector3D a;				// Triangle Point A
        public Vector3D b;				// Triangle Point B
        public Vector3D c;				// Triangle Point C

        public Triangle(Vector3D aa, Vector3D bb, Vector3D cc)
        {
            a = aa;
            b = bb;
            c = cc;
        }

        /// <summary>
        /// Unit normal from (a-b) x (a-c); a degenerate triangle gives a zero cross product and the
        /// normalize divides by zero.
        /// </summary>
        public Vector3D GetNormalVector()
        {

            Vector3D Vector1 = FXMath.Vector(a, b);
            Vector3D Vector2 = FXMath.Vector(a, c);

            Vector3D vNormal = FXMath.Cross(Vector1, Vector2);
            vNormal = FXMath.Normalize(vNormal);
            return vNormal;
        }
    }

    static class FXMath
    {
        //Get the Vector between two points

        //P1 - First Point
        //P2 - Second Point
        public static Vector3D Vector(Vector3D p1, Vector3D p2)
        {
            // Returns p1 minus p2, so the result points from p2 toward p1.
            return new Vector3D(p1.x - p2.x, p1.y - p2.y, p1.z - p2.z);
        }

        //Get Cross Product of two vectors
        public static Vector3D Cross(Vector3D v1, Vector3D v2)
        {
            return new Vector3D((v1.y * v2.z - v1.z * v2.y), (v1.z * v2.x - v1.x * v2.z), (v1.x * v2.y - v1.y * v2.x));
        }

        //Get the vector magnitude
        public static float Magnitude(Vector3D v)
        {
            return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        }

        //Returns normalized vector
        public static Vector3D Normalize(Vector3D v)
        {
            // Magnitude is a float, so the components lose precision to single accuracy; a zero
            // vector yields NaN or infinity components.
            float magnitude = Magnitude(v);
            v.x /= magnitude;
            v.y /= magnitude;
            v.z /= magnitude;
            return v;
        }

        //Return true if line intersects the triangle's plane
        public static bool IntersectedPlane(Triangle vTriangle, Vector3D[] vLine, ref Vector3D vNormal, ref double originDistance)
        {
            double distance1 = 0, distance2 = 0;

            //Get the plane's normal vector
            vNormal = vTriangle.GetNormalVector();

            //Get the original distance from that normal vector to the plane
            originDistance = PlaneDistance(vNormal, vTriangle.a);

            //Get the distances from the 2 points in the line to the plane by:
            //(normal * point + distance)
            distance1 = vNormal.x * vLine[0].x + vNormal.y * vLine[0].y + vNormal.z * vLine[0].z + originDistance;
            // Signed distances of both segment ends; e.g. 3 and -2 multiply to -6, meaning the
            // ends lie on opposite sides.
            distance2 = vNormal.x * vLine[1].x + vNormal.y * vLine[1].y + vNormal.z * vLine[1].z + originDistance;

            //If both distances have the same sign, the line does not cross the plane
            if (distance1 * distance2 >= 0)
                return false;

            // A product of zero, an end lying exactly on the plane, counts as no crossing.
            return true;
        }

        //Get the original plane's distance normal to the origin (0,0,0)
        public static double PlaneDistance(Vector3D Normal, Vector3D Point)
        {
            double distance = 0;
            // d in the plane equation n·p + d = 0, taken at one triangle corner.
            distance = -(Normal.x * Point.x + Normal.y * Point.y + Normal.z * Point.z);
            return distance;
        }

        //Returns intersection point
        public static Vector3D IntersectionPoint(Vector3D vNormal, Vector3D[] vLine, double distance)
        {
            Vector3D vLineDir = new Vector3D();
            Vector3D vPoint = new Vector3D();
            double Numerator = 0.0, Denominator = 0.0, dist = 0.0;

            //two points on the line
            vLineDir = Vector(vLine[1], vLine[0]);

            //Normalize vLineDir
            vLineDir = Normalize(vLineDir);

            //Calculate the line-normal(vNormal) and the dot product
            //caculate the roots 
            Numerator = -(vNormal.x * vLine[0].x + vNormal.y * vLine[0].y + vNormal.z * vLine[0].z + distance);
            // Dot of the normal with the unit line direction; dist below is therefore a length
            // along the line, not a fraction of the segment.
            Denominator = Dot(vNormal, vLineDir);

            //if denominator equal to 0,it indicated that the line was on the plane
            //in this context it doesnt happen
            if (Denominator == 0f)
                return vLine[0];

            //Get t value corresponding to control of the vector depending on the sign of Numerator or Denominator we return a negative or positive value
            dist = Numerator / Denominator;

            // Coordinates are rounded through float before storing.
            vPoint.x = (float)(vLine[0].x + (vLineDir.x * dist));
            vPoint.y = (float)(vLine[0].y + (vLineDir.y * dist));
            vPoint.z = (float)(vLine[0].z + (vLineDir.z * dist));

            return vPoint;
        }

        //Returns the dot product of two vectors
        public static double Dot(Vector3D vVector1, Vector3D vVector2)
        {
            return ((vVector1.x * vVector2.x) + (vVector1.y * vVector2.y) + (vVector1.z * vVector2.z));
        }

        /// <summary>
        /// Same test as Ray.CheckIntersectionWith but on a given segment and without the direction
        /// scaling.
        /// </summary>
        public static bool IntersectedPolygon(Triangle vPoly, Vector3D[] vLine, int verticeCount)
        {
            Vector3D vNormal = new Vector3D(); //Normal of the poly's plane
            double originDistance = 0; //Distance from poly's normal to the origin


            //To check our line if it intersects our plane
            if (!IntersectedPlane(vPoly, vLine, ref vNormal, ref originDistance))
                return false;

            //Follow the P = A + t(B - A) equation
            //A + t * B - t * A
            Vector3D vIntersection = IntersectionPoint(vNormal, vLine, originDistance);

            if (InsidePolygon(vIntersection, vPoly, verticeCount))
                return true;

            return false;
        }

        /// <summary>
        /// Sums the three angles the triangle's corners subtend at the point; inside the triangle
        /// they add to 2π, outside to less.
        /// </summary>
        public static bool InsidePolygon(Vector3D vIntersection, Triangle Poly, long verticeCount)
        {
            double Angle = 0.0;
            Vector3D vA;
            Vector3D vB;

            vA = Vector(Poly.a, vIntersection);
            vB = Vector(Poly.b, vIntersection);
            Angle += AngleBetweenVectors(vA, vB);

            vA = Vector(Poly.a, vIntersection);
            vB = Vector(Poly.c, vIntersection);
            Angle += AngleBetweenVectors(vA, vB);


            vA = Vector(Poly.b, vIntersection);
            vB = Vector(Poly.c, vIntersection);
            Angle += AngleBetweenVectors(vA, vB);


            // Accepts sums down to 0.9999 of 2π so points on or near an edge still count as
            // inside.
            if (Angle >= (2 * Math.PI * 0.9999))
                return true;
            return false;
        }

        public static double AngleBetweenVectors(Vector3D Vector1, Vector3D Vector2)
        {
            double dotProduct = Dot(Vector1, Vector2);
            double vectorsMagnitude = Magnitude(Vector1) * Magnitude(Vector2);
            // Zero-length vectors, a point on a corner, give NaN here, which fails the sum test.
            return Math.Acos(dotProduct / vectorsMagnitude);
        }

    }
}
