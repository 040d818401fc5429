using System.Collections.Generic;
using System;

namespace RayTracerDataModel
{
	/// <summary>
	/// represents an elliptical arc between to points in the plane,
	/// parameterized by center, starting and end point, major and minor axis
	/// </summary>
	[Serializable]
	public class EllipseArc : EdgeSegment
	{
		Vector startPoint;
		Vector endPoint;
		Vector center;
		Vector majorAxis;
		Vector minorAxis;

		/// <summary>
		/// default constructor
		/// </summary>
		public EllipseArc()
		{

		}

		/// <summary>
		/// constructor with start and end points, center and major and minor axis
		/// </summary>
		/// <param name="_startPoint"></param>
		/// <param name="_endPoint"></param>
		/// <param name="_center"></param>
		/// <param name="_majorAxis"></param>
		/// <param name="_minorAxis"></param>
		public EllipseArc(Vector _startPoint, Vector _endPoint, Vector _center, Vector _majorAxis, Vector _minorAxis)
		{
			startPoint = _startPoint;
			endPoint = _endPoint;
			center = _center;
			majorAxis = _majorAxis;
			minorAxis = _minorAxis;
		}

		/// <summary>
		/// retrievs the center
		/// </summary>
		public Vector Center
		{
			get{return center;}
		}

		/// <summary>
		/// getter of the end point
		/// </summary>
		public Vector EndPoint
		{
			get { return endPoint; }
		}
		/// <summary>
		/// getter of the start point
		/// </summary>
		public Vector StartPoint
		{
			get { return startPoint; }
		}
		/// <summary>
		/// retrievs the major axis
		/// </summary>
		public Vector MajorAxis
		{
			get { return majorAxis; }
		}
		/// <summary>
		/// retrievs the minor axis
		/// </summary>
		public Vector MinorAxis
		{
			get { return minorAxis; }
		}
		/// <summary>
		/// The axes are flattened like points, so their z components are dropped.
		/// </summary>
		public override List<Point2d> Get2dPoints()
		{
			List<Point2d> temp = new List<Point2d>{new Point2d(startPoint),
				new Point2d(endPoint), new Point2d(center), 
				new Point2d(majorAxis), new Point2d(minorAxis)};
			return temp;
		}
		/// <summary>
		/// getter of the first point of the segment
		/// </summary>
		/// <returns></returns>
		public override Vector GetFirstPoint()
		{
			return startPoint;
		}
		/// <summary>
		/// getter of the final point of the segment
		/// </summary>
		/// <returns></returns>
		public override Vector GetLastPoint()
		{
			return endPoint;
		}
		/// <summary>
		/// returns null for EllipseArc
		/// </summary>
		/// <returns></returns>
		public override Vector GetWeightPoint()
		{
			return null;
		}
		/// <summary>
		/// returns 0.0 for Elliptical arc
		/// </summary>
		/// <returns></returns>
		public override double GetWeight()
		{
			return 0.0;
		}
		/// <summary>
		/// the maximal number of intersections with a Ray that are possible
		/// </summary>
		public override int MaxHits
		{
			get { return 2; }
		}
		/// <summary>
		/// computes the number of intersections with a half line starting from
		/// the left to the right, if even then point is outside area
		/// if odd then point inside area
		/// </summary>
		/// <param name="pointToCheck"></param>
		/// <returns></returns>
		public override int CheckHit(Point2d pointToCheck)
		{
			Point2d argStartPoint = new Point2d(startPoint);
			Point2d argEndPoint = new Point2d(endPoint);
			Point2d argCenter = new Point2d(center);
			return CheckHit_impl(argStartPoint, argEndPoint, argCenter, majorAxis,
				minorAxis, pointToCheck);
		}
		/// <summary>
		/// implementation of CheckHit for additional data points
		/// </summary>
		/// <param name="argStartPoint"></param>
		/// <param name="argEndPoint"></param>
		/// <param name="argCenter"></param>
		/// <param name="argMajorAxis"></param>
		/// <param name="argMinorAxis"></param>
		/// <param name="pointToCheck"></param>
		/// <returns></returns>
		public static int CheckHit_impl(Point2d argStartPoint, Point2d argEndPoint, 
			Point2d argCenter, Vector argMajorAxis, Vector argMinorAxis, Point2d pointToCheck)
		{

			double majorLength, minorLength;
			majorLength = argMajorAxis.Length;
			minorLength = argMinorAxis.Length;
			//number of intersections with the line from (0,0) to (infinity,0)
			int intersections = 0;
			Vector x0 = new Vector(argStartPoint.X - pointToCheck.X, 
				argStartPoint.Y - pointToCheck.Y, 0.0, 0.0);
			Vector x1 = new Vector(argEndPoint.X - pointToCheck.X, 
				argEndPoint.Y - pointToCheck.Y, 0.0, 0.0);
			Vector center = new Vector(argCenter.X - pointToCheck.X, 
				argCenter.Y - pointToCheck.Y, 0.0, 0.0);

			// Pre-check against the major length: a center that far above or below the horizontal
			// ray through the point rules out any crossing.
			if (Math.Abs(center.Y) >= majorLength)
			{
				return 0;
			}
			// The whole arc lies left of the point, so the rightward ray cannot cross it.
			if ((center.X + majorLength <= 0.0) && (x0.X <= 0.0) && (x1.X <= 0.0))
			{
				return 0;
			}
			// The whole ellipse lies right of the point, so the arc crosses exactly once when its
			// ends lie on opposite sides of y = 0.
			if ((center.X - majorLength > 0.0) && (x0.X > 0.0) && (x1.X > 0.0))
			{
				if (((x0.Y >= 0.0) &&  (x1.Y >= 0.0)) ||
					((x0.Y <= 0.0) && (x1.Y <= 0.0)) )
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}

			// Frame with the major axis as x, centered on the ellipse. The test ray is carried
			// into it by mapping the origin and the point one unit to the right.
			Matrix Transformation = new Matrix(argMajorAxis.Unit, argMinorAxis.Unit, 
				new Vector(0.0, 0.0, 0.0, 0.0), center);
			Matrix TransformationInverse = new Matrix(Transformation, true);
			Affine transform = new Affine(Transformation, TransformationInverse);
			Vector originTransformed = new Vector(0.0, 0.0, 0.0, 0.0);
			Vector originPlusOne = new Vector(1.0, 0.0, 0.0, 0.0);
			originTransformed = transform.ApplyTransformationInverse(originTransformed, VectorType.POINT);
			originPlusOne = transform.ApplyTransformationInverse(originPlusOne, VectorType.POINT);
			// a ray parallel to the frame's y axis is handled with x and y exchanged
			bool swapAxes = originPlusOne.X == originTransformed.X;
			if (swapAxes)
			{
				originTransformed = new Vector(originTransformed.Y, originTransformed.X, 0.0, 0.0);
				originPlusOne = new Vector(originPlusOne.Y, originPlusOne.X, 0.0, 0.0);
			}
			//Transformed ellipse
			double ellipseXSq = swapAxes ? minorLength : majorLength;
			double ellipseYSq = swapAxes ? majorLength : minorLength;

			// line to second point
			double slope = (originPlusOne.Y - originTransformed.Y) / (originPlusOne.X - originTransformed.X);
			double constant = originTransformed.Y - slope * originTransformed.X;
			// does the line miss the ellipse?
			if (Math.Pow(ellipseXSq, 4) * Math.Pow(ellipseYSq, 2) * Math.Pow(slope, 2)
				+ Math.Pow(ellipseXSq, 2) * Math.Pow(ellipseYSq, 4)
				- Math.Pow(ellipseXSq, 2) * Math.Pow(ellipseYSq, 2) * Math.Pow(constant, 2)
				<= 0.0)
			{
				return 0;
			} 
			double xTemp1 = (Math.Pow(ellipseXSq, 2) * -slope * constant
				- Math.Sqrt(Math.Pow(ellipseXSq, 4) * Math.Pow(ellipseYSq, 2) * Math.Pow(slope, 2)
				+ Math.Pow(ellipseXSq, 2) * Math.Pow(ellipseYSq, 4)
				- Math.Pow(ellipseXSq, 2) * Math.Pow(ellipseYSq, 2) * Math.Pow(constant, 2)))
				/ (Math.Pow(ellipseXSq, 2) * Math.Pow(slope, 2) + Math.Pow(ellipseYSq, 2));
			double yTemp1 = slope * xTemp1 + constant;
			double xTemp2 = (Math.Sqrt(Math.Pow(ellipseXSq, 4) * Math.Pow(ellipseYSq, 2) * Math.Pow(slope, 2)
				+ Math.Pow(ellipseXSq, 2) * Math.Pow(ellipseYSq, 4)
				- Math.Pow(ellipseXSq, 2) * Math.Pow(ellipseYSq, 2) * Math.Pow(constant, 2))
				- Math.Pow(ellipseXSq, 2) * slope * constant)
				/ (Math.Pow(ellipseXSq, 2) * Math.Pow(slope, 2) + Math.Pow(ellipseYSq, 2));
			double yTemp2 = slope * xTemp2 + constant;
			Vector hitPoint1 = swapAxes ? new Vector(yTemp1, xTemp1, 0.0, 0.0) : new Vector(xTemp1, yTemp1, 0.0, 0.0);
			Vector hitPoint2 = swapAxes ? new Vector(yTemp2, xTemp2, 0.0, 0.0) : new Vector(xTemp2, yTemp2, 0.0, 0.0);
			hitPoint1 = transform.ApplyTransformation(hitPoint1, VectorType.POINT);
			hitPoint2 = transform.ApplyTransformation(hitPoint2, VectorType.POINT);
			List<double> xTemps = new List<double>();
			// Only intersections to the right of the point (x > 0, after mapping back) lie on the
			// half-line.
			if (hitPoint1.X > 0.0)
			{
				xTemps.Add(hitPoint1.X);
			}
			if (hitPoint2.X > 0.0)
			{
				xTemps.Add(hitPoint2.X);
			}
			// checking whether the hitpoints lie on the arc
			Point2d line2 = new Point2d(center.X - x0.X, center.Y - x0.Y);
			Point2d line1 = new Point2d(center.X - x1.X, center.Y - x1.Y);
			Vector temp = Vector.Cross(argMinorAxis, argMajorAxis).Unit;
			// A hit lies on the arc when the angle from the start to the hit plus the angle from
			// the hit to the end does not exceed the full arc angle, measured in the rotation
			// sense of minor cross major.
			double angleCircle = CircleArc.PlanarAngle(line2, line1, temp.Z);
			foreach (double xTemp in xTemps)
			{
				Point2d circlePoint = new Point2d(center.X - xTemp, center.Y);
				double angle = CircleArc.PlanarAngle(line2, circlePoint, temp.Z)+
						CircleArc.PlanarAngle(circlePoint, line1, temp.Z);
				intersections += angle - angleCircle <= 1e-10 ? 1 : 0;
			}
			return intersections;
		}
		/// <summary>
		/// implementation of CheckHit(Point2d pointToCheck), working on data-points-array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="offset"></param>
		/// <param name="pointToCheck"></param>
		/// <returns></returns>
		public static int CheckHit(double[] data, int offset, Point2d pointToCheck)
		{
			//assumes data has 12 elements
			Point2d argStartPoint = new Point2d(data[offset], data[offset + 1]);
			Point2d argEndPoint = new Point2d(data[offset + 2], data[offset + 3]);
			Point2d argCenter = new Point2d(data[offset + 4], data[offset + 5]);
			Vector argMajorAxis = new Vector(data[offset + 6], data[offset + 7], data[offset + 8], 0.0);
			Vector argMinorAxis = new Vector(data[offset + 9], data[offset + 10], data[offset + 11], 0.0);

			return CheckHit_impl(argStartPoint, argEndPoint, argCenter, argMajorAxis,
				argMinorAxis, pointToCheck);
		}
		/// <summary>
		/// returns the SegmentType of EllipseArc
		/// </summary>
		public override EdgeSegmentTypesEnum SegmentType
		{
			get
			{
				return EdgeSegmentTypesEnum.EllipseArc;
			}
		}
		/// <summary>
		/// returns a copy of the EllipseArc transformed by transformation
		/// </summary>
		/// <param name="transformation"></param>
		/// <returns></returns>
		public override EdgeSegment CreateTransformedCopy(Affine transformation)
		{
			// The axes are directions, so the image of the origin is subtracted to drop any
			// translation in the transformation.
			Vector origin = transformation.ApplyTransformationInverse(new Vector(0.0, 0.0, 0.0, 0.0), VectorType.POINT);
			return new EllipseArc(
				transformation.ApplyTransformationInverse(startPoint, VectorType.POINT),
				transformation.ApplyTransformationInverse(endPoint, VectorType.POINT),
				transformation.ApplyTransformationInverse(center, VectorType.POINT),
				transformation.ApplyTransformationInverse(majorAxis, VectorType.POINT) - origin,
				transformation.ApplyTransformationInverse(minorAxis, VectorType.POINT) - origin
				);
		}
		/// <summary>
		/// Checks if start, end and center point lie in the same plane with the given normal
		/// </summary>
		/// <returns></returns>
		public override bool IsOnPlane(Vector normal)
		{
			return ((Math.Abs(Vector.Dot(startPoint - endPoint, normal)) <= 1e-10) && (Math.Abs(Vector.Dot(startPoint - center, normal)) <= 1e-10)
			);
		}

		/// <summary>
		/// returns the information about the line as data points
		/// </summary>
		/// <returns></returns>
		public override double[] GetData()
		{
			return (new List<double>
            {
                startPoint.X,
                startPoint.Y,
                endPoint.X,
                endPoint.Y,
                center.X,
                center.Y,
                majorAxis.X,
                majorAxis.Y,
                majorAxis.Z,
				minorAxis.X,
				minorAxis.Y,
				minorAxis.Z
            }).ToArray();
		}
		/// <summary>
		/// Checks if the arc lies in the z=0 plane (tolerance 1e-10)
		/// </summary>
		/// <returns></returns>
		public override bool Is2D()
		{
			// The magnitude of z is checked, so z must lie within 1e-10 of zero.
			return ((Math.Abs(startPoint.Z) < 1e-10) && (Math.Abs(endPoint.Z) < 1e-10) && (Math.Abs(center.Z) < 1e-10));
		}
	}
}
