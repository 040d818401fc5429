/*
 * Turns a closed, planar profile of straight and quadratic Bezier segments into a cone-like
 * surface for ray tracing. In local coordinates the profile lies in the plane z=0, and the
 * intersection and normal code treat (0,0,1) as the apex. Each surface point lies on the straight
 * segment from a profile point to the apex, and z is the second parameter v. The constructor
 * checks planarity, builds a local frame and calls Sweep before projecting the profile into 2D
 * points and weights, so those points depend on the swept transformation.
 * IntersectWithTransformedRay and GetGradientLocal then read the shared point and weight arrays.
 */
using System;
using System.Linq;

namespace RayTracerDataModel
{
	/// <summary>
	/// represents an edge fill as a 2D polygon/Bezier curve parameterized over the unit square
	/// </summary>
	public class EdgeSweepPoint : EdgeGeometry
	{
		/// <summary>
		/// the maximal number of intersections with a Ray that are possible
		/// </summary>
		public int maxHits;
		/// <summary>
		/// number of saved points
		/// </summary>
		public int numberOfPoints;
		/// <summary>
		/// coordinates of the points forming the polygon (arguments u and v of 
		/// the interpolation functions, where zFraction plays the role of v)
		/// </summary>
		public Point2d[] bezierpoints;
		/// <summary>
		/// weights of the points (1 means line, 2 means bezier)
		/// </summary>
		public double[] weights;
		/// <summary>
		/// tells whether the fill is a 2D polygon (true) or a bezier curve (false)
		/// </summary>
		public bool isPolygon;
		/// <summary>
		/// the sweep point corresponding to the 3D fill geometry (in the Cartesian world coordinate system)
		/// needed if the transformation matrix is object to change
		/// </summary>
		public Vector sweepPoint;
		/// <summary>
		/// z-value corresponding the curve parameterization,
		/// the polygon should consist of 
		/// </summary>
		public double zFraction;
		/// <summary>
		/// constructor creating a fill from a given spline in the standard parameterization
		/// </summary>
		/// <param name="edgeSpline"></param>
		public EdgeSweepPoint(EdgeProfile edgeSpline, Vector point, double fraction = 1.0, bool absolute = true)
		{
			// Copied once from the profile; it sizes the temporary hit arrays in
			// IntersectWithTransformedRay.
			maxHits = edgeSpline.MaxHits;
			Vector firstPoint;
			Vector lastPoint;
			Vector weightPoint;

			// The plane normal needs three points. A Bezier segment supplies them itself (start,
			// weight point, end), while a straight first segment borrows the end of the second
			// segment. A Bezier segment contributes two stored points (start and control) and a
			// line contributes one.
			if (edgeSpline.EdgeSegments[0].GetType() == typeof(BezierPolynom))
			{
				firstPoint = edgeSpline.EdgeSegments[0].GetFirstPoint();
				lastPoint = edgeSpline.EdgeSegments[0].GetLastPoint();
				weightPoint = edgeSpline.EdgeSegments[0].GetWeightPoint();
				numberOfPoints = 2;
			}
			else
			{
				firstPoint = edgeSpline.EdgeSegments[0].GetFirstPoint();
				lastPoint = edgeSpline.EdgeSegments[0].GetLastPoint();
				weightPoint = edgeSpline.EdgeSegments[1].GetLastPoint();
				numberOfPoints = 1;
			}
			// Example: first (0,0,0), last (1,0,0), weight point (0,1,0) give edges (0,-1,0) and
			// (1,-1,0), whose cross product is (0,0,1), so the normal is +z.
			Vector normal = (Vector.Cross(firstPoint - weightPoint, lastPoint - weightPoint)).Unit;

			// Every later segment must lie in the first segment's plane to within 1e-10, or
			// construction throws. The loop also counts the stored 2D points the same way as
			// above.
			for (int i = 1; i < edgeSpline.NumberSegments; i++)
			{
				if (edgeSpline.EdgeSegments[i].GetType() == typeof(BezierPolynom))
				{
					firstPoint = edgeSpline.EdgeSegments[i].GetFirstPoint();
					lastPoint = edgeSpline.EdgeSegments[i].GetLastPoint();
					weightPoint = edgeSpline.EdgeSegments[i].GetWeightPoint();
					if(( Math.Abs(Vector.Dot(firstPoint - weightPoint, normal)) > 1e-10 )|| ( Math.Abs(Vector.Dot(lastPoint - weightPoint, normal)) > 1e-10 ))
					{
						throw new Exception("edge fill cannot be transformed to a plane");
					}
					numberOfPoints += 2;
				}
				else
				{
					firstPoint = edgeSpline.EdgeSegments[i].GetFirstPoint();
					lastPoint = edgeSpline.EdgeSegments[i].GetLastPoint();
					if (Math.Abs((Vector.Dot(firstPoint - lastPoint, normal)))>1e-10)
					{
						throw new Exception("edge fill cannot be transformed to a plane");
					}
					numberOfPoints += 1;
				}
			}

			// The local frame has its origin at the profile's first point, x along the first
			// segment and y perpendicular to it in the plane. The Matrix is built from localy,
			// localx and the normal in that order.
			firstPoint = edgeSpline.EdgeSegments[0].GetFirstPoint();
			Vector localx = (edgeSpline.EdgeSegments[0].GetLastPoint() - edgeSpline.EdgeSegments[0].GetFirstPoint()).Unit;
			Vector localy = Vector.Cross(localx, normal).Unit;

			Matrix localTransformation = new Matrix(localy, localx, normal, firstPoint);
			Matrix localTransformationInverse = new Matrix(localTransformation, true);
			transformation = new Affine(localTransformation, localTransformationInverse);

			// Must run before the points are projected below, because Sweep scales and shifts the
			// inverse transformation that maps them into 2D.
			Sweep(point, fraction, absolute);

			bezierpoints = new Point2d[numberOfPoints];
			weights = new double[numberOfPoints];

			int n_point = 0;
			isPolygon = true;
			// Only segment start points are stored. Each segment's end is the next one's start,
			// and the last segment closes back to index 0. The evaluation code relies on that
			// wrap-around.
			for (int i = 0; i < edgeSpline.NumberSegments; i++)
			{
				// A Bezier segment stores its start with weight 2, marking a quadratic, then its
				// control point with the segment's own weight. A single Bezier segment makes
				// isPolygon false.
				if (edgeSpline.EdgeSegments[i].GetType() == typeof(BezierPolynom))
				{
					Vector p1 = transformation.ApplyTransformationInverse(edgeSpline.EdgeSegments[i].GetFirstPoint(), VectorType.POINT);
					Vector p2 = transformation.ApplyTransformationInverse(edgeSpline.EdgeSegments[i].GetWeightPoint(), VectorType.POINT);
					bezierpoints[n_point] = new Point2d(p1);
					bezierpoints[n_point + 1] = new Point2d(p2);
					weights[n_point] = 2;
					weights[n_point + 1] = edgeSpline.EdgeSegments[i].GetWeight();
					n_point += 2;
					isPolygon = false;
				}
				else
				{
					// A straight segment stores only its start with weight 1, marking a line to
					// the next stored point.
					Vector p = transformation.ApplyTransformationInverse(edgeSpline.EdgeSegments[i].GetFirstPoint(), VectorType.POINT);
					bezierpoints[n_point] = new Point2d(p);
					weights[n_point] = 1;
					n_point += 1;
				}
			}
		}
		/// <summary>
		/// sweeps the z-coordinate to the new fraction (the out of plane position of 
		/// the 2D surface), the parameter point of the Sweep routine
		/// is moved to the parameterization plane z=1
		/// </summary>
		/// <param name="point"></param>
		/// <param name="fraction"></param>
		public void Sweep(Vector point, double fraction, bool absolute)
		{
			// Sweep places the apex through the sweep point and sets how far up the cone the
			// surface reaches.
			sweepPoint = new Vector(VectorType.POINT, point);
			zFraction = 1.0;
			// Values outside the open interval (0,1) fall back to 1. Example: 0.5 stays 0.5, while
			// 0 or 1.3 become 1.0.
			if (fraction > 0.0 && fraction < 1.0)
			{
				zFraction = fraction;
			}
			Vector localPoint = new Vector(sweepPoint);
			// With absolute false and a transformation already set, the point is taken as local.
			// It is mapped to world coordinates for storage, while localPoint keeps the local
			// input.
			if (transformation.Transformed && (!absolute))
			{
				sweepPoint = transformation.ApplyTransformation(sweepPoint);
			}
			if (transformation.Transformed)
			{
				if (absolute)
				{
					localPoint = transformation.ApplyTransformationInverse(sweepPoint);
				}
			}
			// A sweep point in the profile plane would leave no apex height to scale by, since the
			// next step divides by its local z.
			if(Math.Abs(localPoint.Z) < 1e-10)
			{
				throw new Exception("sweep point lies in Bezier plane");
			}
			// The inverse is scaled by 1/z and the local point recomputed from the updated
			// transformation. Example: local z = 4 gives a scale of 0.25.
			if(localPoint.Z != 1.0)
			{
				transformation.ScaleInverse(1.0/localPoint.Z);
				localPoint = transformation.ApplyTransformationInverse(sweepPoint);
			}
			// The in-plane offset is negated and applied as a shift, unless the point already
			// equals Vector.Z1 or the offset is zero.
			Vector shiftVector = new Vector(-localPoint.X,-localPoint.Y,0.0,0.0);
			if ((localPoint != Vector.Z1) && (shiftVector.Length > 0.0))
			{
				transformation.ShiftInverse(shiftVector);
			}
		}
		/// <summary>
		/// retrieves the maximal number of intersections with a Ray that are possible
		/// </summary>
		public override int MaxHits
		{
			get { return maxHits; }
		}
		/// <summary>
		/// returns the local extents of the fill
		/// </summary>
		/// <returns></returns>
		public override Box GetLocalExtents()
		{
			// The bounds start at 0, so the box always contains x=y=0, which the apex projects
			// onto. Example: points with x in [2,5] give xMin 0 and xMax 5.
			double xMin = 0.0, xMax = 0.0, yMin = 0.0, yMax = 0.0;
			double x, y;
			Point2d point;
			for (int i = 0; i < numberOfPoints; i++)
			{
				point = bezierpoints[i];
				x = point.X;
				y = point.Y;
				xMin = Math.Min(xMin, x);
				xMax = Math.Max(xMax, x);
				yMin = Math.Min(yMin, y);
				yMax = Math.Max(yMax, y);
			}
			// The height runs from the profile plane z=0 up to zFraction, the top of the visible
			// part.
			return new Box(xMin, xMax, yMin, yMax, 0.0, this.zFraction);
		}
		/// <summary>
		/// returns the surface normal at a local point using automatic differentiation
		/// where the second coordinate is arc length
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public override DifVector GetGradientLocal(DifVector position, Difvar u, Difvar v, int noBezier)
		{
			// noBezier must index the start entry of a segment (weight 1 or 2). A control-point
			// entry ends in the "Bezier weight is not valid" exception below.
			if ((noBezier < 0) || (noBezier >= numberOfPoints))
			{
				throw new Exception("Number of Bezier point noBezier has to be an integer in the interval [0," + (numberOfPoints - 1) + "]");
			}
			if ((u < 0) || (u > 1.0) || (v < 0) || (v > 1.0))
			{
				throw new Exception("Curve parameter u and v have to be in the interval [0,1]");
			}
			// At the apex every generator meets, so the profile tangent gives no normal and the
			// axis direction is returned.
			if (v > 0.9999999999)
			{
				return new DifVector(0.0, 0.0, 1.0, 0.0);
			}

			// u is kept just inside (0,1). Only u's value is used below, and v serves only for the
			// apex test.
			if (u > 0.9999999999)
			{
				u = 0.9999999999;
			}
			else if (u < 1e-10)
			{
				u = 1e-10;
			}

			double x = 0.0, y = 0.0;
			// Gets the profile point at u: a line to the next stored point, or a rational
			// quadratic through the start, control and following point. The last segment wraps to
			// index 0.
			if (weights[noBezier] == 1.0)
			{
				if (noBezier < numberOfPoints - 1)
				{
					LineBezier2.Line(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y,
						u.V, ref x, ref y);
				}
				else if (noBezier == numberOfPoints - 1)
				{
					LineBezier2.Line(bezierpoints[noBezier].X, bezierpoints[0].X, bezierpoints[noBezier].Y, bezierpoints[0].Y,
						u.V, ref x, ref y);
				}
				else
				{
					throw new Exception("Bezier number is not valid");
				}
			}
			else if (weights[noBezier] == 2.0)
			{
				if (noBezier < numberOfPoints - 2)
				{
					LineBezier2.BezierCurve2(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[noBezier + 2].X,
					bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y, bezierpoints[noBezier + 2].Y,
					weights[noBezier + 1], u.V, ref x, ref y);
				}
				else if (noBezier == numberOfPoints - 2)
				{
					LineBezier2.BezierCurve2(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[0].X,
						bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y, bezierpoints[0].Y,
						weights[noBezier + 1], u.V, ref x, ref y);
				}
				else
				{
					throw new Exception("Bezier number is not valid");
				}
			}
			else
			{
				throw new Exception("Bezier weight is not valid");
			}

			// The same segment selection is repeated to get the tangent (gradx, grady) of the
			// profile at u.
			double gradx = 0.0, grady = 0.0;
			if (weights[noBezier] == 1.0)
			{
				if (noBezier < numberOfPoints - 1)
				{
					LineBezier2.LineGradient(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y,
						u.V, ref gradx, ref grady);
				}
				else if (noBezier == numberOfPoints - 1)
				{
					LineBezier2.LineGradient(bezierpoints[noBezier].X, bezierpoints[0].X, bezierpoints[noBezier].Y, bezierpoints[0].Y,
						u.V, ref gradx, ref grady);
				}
				else
				{
					throw new Exception("Bezier number is not valid");
				}
			}
			else if (weights[noBezier] == 2.0)
			{
				if (noBezier < numberOfPoints - 2)
				{
					LineBezier2.BezierCurve2Gradient(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[noBezier + 2].X,
					bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y, bezierpoints[noBezier + 2].Y,
					weights[noBezier + 1], u.V, ref gradx, ref grady);
				}
				else if (noBezier == numberOfPoints - 2)
				{
					LineBezier2.BezierCurve2Gradient(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[0].X,
						bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y, bezierpoints[0].Y,
						weights[noBezier + 1], u.V, ref gradx, ref grady);
				}
				else
				{
					throw new Exception("Bezier number is not valid");
				}
			}
			else
			{
				throw new Exception("Bezier weight is not valid");
			}

			// The surface is ((1-z)x, (1-z)y, z). The cross product of the tangent (gradx, grady,
			// 0) with the generator direction (-x, -y, 1) is (grady, -gradx, grady*x - gradx*y).
			// It does not depend on z, so the normal is the same all along a generator.
			double surfaceModifier = grady * x - gradx * y;

			double norm = Math.Sqrt(gradx * gradx + grady * grady + surfaceModifier * surfaceModifier);

			return new DifVector(grady / norm, -gradx / norm, surfaceModifier/norm, 0.0);

		}
		public override int IntersectWithTransformedRay(Ray transformedRay, ref Difvar[] result, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier)
		{
			Difvar rayX = transformedRay.Position.X;
			Difvar rayY = transformedRay.Position.Y;
			Difvar rayZ = transformedRay.Position.Z;

			Difvar rayDirX = transformedRay.Direction.X;
			Difvar rayDirY = transformedRay.Direction.Y;
			Difvar rayDirZ = transformedRay.Direction.Z;

			// The hit arrays are sized by MaxHits. The caller's result, u, v and noBezier arrays
			// must hold at least as many hits as are returned.
			Double[] resultTemp = new Double[MaxHits];
			Double[] uTemp = new Double[MaxHits];
			int[] noBezierTemp = new int[MaxHits];
			for(int i = 0; i<MaxHits;i++)
			{
				resultTemp[i] = 0.0;
				uTemp[i] = 0.0;
				noBezierTemp[i] = 0;
			}
			int noBezierHits = 0;

			// ray parameter t
			Difvar t1;

			// zero direction in z-direction and zero position in parameter plane
			if ((Difvar.Abs(rayDirZ) > 0.9999999999) && (Difvar.Abs(rayX) < 1e-10) && (Difvar.Abs(rayY) < 1e-10))
			{
				// This ray runs along the cone axis and can only touch the apex. Example: rayZ =
				// -2 and rayDirZ = 1 give t1 = 3. It counts only when the surface reaches the apex
				// (zFraction 1).
				t1 = (1.0 - rayZ) / rayDirZ;
				if (t1 > 1e-10 && Math.Abs(zFraction - 1.0) < 1e-10)
				{
					result[0] = t1;
					u[0] = 0.0;
					v[0] = 1.0;
					return 1;
				}
				else
				{
					return 0;
				}
			}
			// zero direction in z-direction and ray in the plane z=1
			if (Difvar.Abs(rayDirZ) < 1e-10 && Difvar.Abs(1.0 - rayZ) < 1e-10)
			{
				// This ray lies in the plane z=1 and can touch the surface only at the apex.
				// Hitting the apex needs the line to pass through x=y=0, which the zero 2D cross
				// product tests.
				if (Difvar.Abs(rayY * rayDirX - rayX * rayDirY) < 1e-10 && Math.Abs(zFraction - 1.0) < 1e-10)
				{
					if (Difvar.Abs(rayDirX) < 1e-10)
					{
						t1 = -rayY / rayDirY;
					}
					else
					{
						t1 = -rayX / rayDirX;
					}
					if (t1 > 1e-10)
					{
						result[0] = t1;
						u[0] = 0.0;
						v[0] = 1.0;
						return 1;
					}
					else
					{
						return 0;
					}
				}
				else
				{
					return 0;
				}
			}

			Difvar hpx, hdx, hdy, dht;

			// The ray is projected from the apex onto z=0, where (x,y,z) maps to (x,y)/(1-z). This
			// branch handles a ray parallel to the profile plane, whose projection is just scaled
			// by 1/(1-rayZ).
			if (Difvar.Abs(rayDirZ) < 1e-10)
			{
				dht = rayDirX / (1.0 - rayZ);
				hpx = rayDirY / (1.0 - rayZ);
				hdx = rayX / (1.0 - rayZ);
				hdy = rayY / (1.0 - rayZ);
			}
			else
			{
				// dht and hpx form the projected line's direction, the derivative of the central
				// projection times (1-rayZ) squared. Both are near zero only when the ray passes
				// through the apex.
				dht = (1.0 - rayZ) * rayDirX + rayX * rayDirZ;
				hpx = (1.0 - rayZ) * rayDirY + rayY * rayDirZ;
				if(Difvar.Abs(hpx) < 1e-10 && Difvar.Abs(dht) < 1e-10) 
				{
					if (Difvar.Abs(1.0 - rayZ) < 1e-10)
					{
						return 0;
					}
					else
					{
						if (Difvar.Abs(rayY * rayDirX - rayX * rayDirY) < 1e-10 && Math.Abs(zFraction - 1.0) < 1e-10)
						{
							if (Difvar.Abs(rayDirX) < 1e-10)
							{
								t1 = -rayY / rayDirY;
							}
							else
							{
								t1 = -rayX / rayDirX;
							}
							if (t1 > 1e-10)
							{
								result[0] = t1;
								u[0] = 0.0;
								v[0] = 1.0;
								return 1;
							}
							else
							{
								return 0;
							}
						}
						else
						{
							return 0;
						}
					}
				}
				// These choose a point on the projected line. Each formula avoids dividing by a
				// direction component near zero. For rayZ = 0 the general case differs from (rayX,
				// rayY) by a multiple of (1/hpx, 1/dht), which is parallel to (dht, hpx).
				if(Difvar.Abs(hpx) < 1e-10)
				{
					hdx = rayX;
					hdy = (rayY * rayDirX - rayX * rayDirY) / dht;
				}
				else if(Difvar.Abs(dht) < 1e-10)
				{
					hdx = (rayX * rayDirY - rayY * rayDirX) / hpx;
					hdy = rayY;
				}
				else
				{
					hdx = rayX * rayDirY / hpx;
					hdy = rayY * rayDirX / dht;
				}
			}
			Point2d hp = new Point2d(hdx.V, hdy.V);
			Point2d hdi = new Point2d(dht.V, hpx.V);
			int noIntersections;
			// The LineBezier2 routines return, for each hit with the 2D profile, a segment index
			// and the curve parameter u.
			if (isPolygon)
			{
				noIntersections = LineBezier2.DirIntersectsPolygon(bezierpoints, numberOfPoints, hp, hdi, ref resultTemp, ref uTemp, ref noBezierTemp);
			}
			else
			{
				noIntersections = LineBezier2.DirIntersectsBezierCurve(bezierpoints, weights, numberOfPoints, hp, hdi, ref resultTemp, ref uTemp, ref noBezierTemp, ref noBezierHits);
			}

			// Each 2D hit is turned back into a ray parameter. The profile point p1 is evaluated
			// and the ray is solved against the generator (1-z)*p1 + z*apex. The y equation, x
			// equation or cross form is chosen to avoid a near-zero denominator.
			for (int i = 0; i < noIntersections; i++)
			{
				double p1x = 0.0, p1y = 0.0;
				if (weights[noBezierTemp[i]] == 1.0)
				{
					if (noBezierTemp[i] < numberOfPoints - 1)
					{
						LineBezier2.Line(bezierpoints[noBezierTemp[i]].X, bezierpoints[noBezierTemp[i] + 1].X, bezierpoints[noBezierTemp[i]].Y, bezierpoints[noBezierTemp[i] + 1].Y,
							uTemp[i], ref p1x, ref p1y);
					}
					else if (noBezierTemp[i] == numberOfPoints - 1)
					{
						LineBezier2.Line(bezierpoints[noBezierTemp[i]].X, bezierpoints[0].X, bezierpoints[noBezierTemp[i]].Y, bezierpoints[0].Y,
							uTemp[i], ref p1x, ref p1y);
					}
					else
					{
						throw new Exception("Bezier number is not valid");
					}
				}
				else if (weights[noBezierTemp[i]] == 2.0)
				{
					if (noBezierTemp[i] < numberOfPoints - 2)
					{
						LineBezier2.BezierCurve2(bezierpoints[noBezierTemp[i]].X, bezierpoints[noBezierTemp[i] + 1].X, bezierpoints[noBezierTemp[i] + 2].X,
						bezierpoints[noBezierTemp[i]].Y, bezierpoints[noBezierTemp[i] + 1].Y, bezierpoints[noBezierTemp[i] + 2].Y,
						weights[noBezierTemp[i] + 1], uTemp[i], ref p1x, ref p1y);
					}
					else if (noBezierTemp[i] == numberOfPoints - 2)
					{
						LineBezier2.BezierCurve2(bezierpoints[noBezierTemp[i]].X, bezierpoints[noBezierTemp[i] + 1].X, bezierpoints[0].X,
							bezierpoints[noBezierTemp[i]].Y, bezierpoints[noBezierTemp[i] + 1].Y, bezierpoints[0].Y,
							weights[noBezierTemp[i] + 1], uTemp[i], ref p1x, ref p1y);
					}
					else
					{
						throw new Exception("Bezier number is not valid");
					}
				}
				else
				{
					throw new Exception("Bezier weight is not valid");
				}
				Difvar hitPointOnSectorX;
				// For an axis-parallel ray, z is found from rayX = (1-z)*p1x, or from the y
				// equation if p1x is zero. Then t = (z - rayZ)/rayDirZ.
				if (Difvar.Abs(rayDirZ) > 0.9999999999)
				{
					if (Math.Abs(p1x) > 1e-10)
					{
						hitPointOnSectorX = 1.0 - rayX / p1x;
					}
					else
					{
						hitPointOnSectorX = 1.0 - rayY / p1y;
					}
					t1 = (hitPointOnSectorX - rayZ) / rayDirZ;
				}
				else if (Difvar.Abs(rayDirY + p1y * rayDirZ) > 1e-10)
				{
					t1 = (p1y - p1y * rayZ - rayY) / (rayDirY + p1y * rayDirZ);
				}
				else if (Difvar.Abs(rayDirX + p1x * rayDirZ) > 1e-10)
				{
					t1 = (p1x - p1x * rayZ - rayX) / (rayDirX + p1x * rayDirZ);
				}
				else
				{
					t1 = (p1x * rayY - p1y * rayX) / (p1y * rayDirX - p1x * rayDirY);
				}

				// insertion sort
				bool isInserted = false;
				// Entry i's u and segment index are saved before the shifts below overwrite slot
				// i.
				double uTem = uTemp[i];
				int noBezierTem = noBezierTemp[i];
				for (int j = 0; j < i; j++)
				{
					// The hits are kept in ascending t order. The first earlier entry with a
					// larger t gets the new hit, and entries j..i-1 move up by one.
					if (t1 < resultTemp[j] && !isInserted)
					{
						for (int k = i; k > j; k--)
						{
							resultTemp[k] = resultTemp[k - 1];
							uTemp[k] = uTemp[k - 1];
							noBezierTemp[k] = noBezierTemp[k - 1];
						}
						resultTemp[j] = t1.V;
						uTemp[j] = uTem;
						noBezierTemp[j] = noBezierTem;
						isInserted = true;
						break;
					}
				}
				if (!isInserted)
				{
					resultTemp[i] = t1.V;
					uTemp[i] = uTem;
					noBezierTemp[i] = noBezierTem;
					isInserted = true;
				}


			}
			int noHits = 0;
			for (int i = 0; i < noIntersections; i++)
			{
				t1 = (Difvar)resultTemp[i];
				Difvar p1z = rayZ + t1 * rayDirZ;
				// Only hits in front of the ray origin and between the profile plane and zFraction
				// count, and their height becomes v. Example: with zFraction 0.5, a hit at z = 0.7
				// is dropped.
				if (t1 > 1e-10 && p1z >= 0.0 && p1z <= zFraction)
				{
					result[noHits] = t1;
					u[noHits] = uTemp[i];
					v[noHits] = p1z;
					noBezier[noHits] = noBezierTemp[i];
					noHits++;
				}
			}
			return noHits;
		}
	}
}
