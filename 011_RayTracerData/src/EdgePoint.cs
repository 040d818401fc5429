using System;
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// Edge point combined with a connection factor, which denotes the type of segment
	/// this point starts or the weight of a Bezier segment.
	/// </summary>
	public class EdgePoint
	{
		Vector point;
		double connectionFactor;

		/// <summary>
		/// Constructor that defines a 3-d point together with a connection factor.
		/// </summary>
		/// <param name="_point"></param>
		/// <param name="_connF"></param>
		public EdgePoint(Vector _point, double _connF)
		{
			// The point is copied, so the caller's Vector can change later without moving this
			// edge point.
			point = new Vector(_point);
			connectionFactor = _connF;
		}

		/// <summary>
		/// Constructor that defines a 3-d point, including connection type
		/// </summary>
		/// <param name="_point"></param>
		/// <param name="_connW"></param>
		public EdgePoint(Vector _point, EdgeSegmentType _connW) : this(_point, (double)_connW)
		{			
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="ep"></param>
		public EdgePoint(EdgePoint ep) : this(ep.point, ep.connectionFactor)
		{
		}

		/// <summary>
		/// Constructor that defines a 2-d point
		/// ("_connW" <see cref="EdgePoint(Vector, double)" />)
		/// </summary>
		public EdgePoint(Point _point, double _connF) : this(new Vector(_point.X, _point.Y, 0.0), _connF)
		{
		}

		/// <summary>
		/// Constructor that defines a 2-d point
		/// ("_connW" <see cref="EdgePoint(Vector, double)" />)
		/// </summary>
		public EdgePoint(Point _point, EdgeSegmentType _connW) : this(_point, (double)_connW)
		{			
		}

		/// <summary>
		/// Constructor that defines a 3-d point
		/// ("_connW" <see cref="EdgePoint(Vector, double)" />)
		/// </summary>		
		public EdgePoint(double x, double y, double z, double _connF) : this(new Vector(x, y, z), _connF)
		{
		}

		/// <summary>
		/// Constructor that defines a 3-d point, including connection type
		/// ("_connW" <see cref="EdgePoint(Vector, double)" />)
		/// </summary>		
		public EdgePoint(double x, double y, double z, EdgeSegmentType _connW) : this(x,y,z, (double)_connW)
		{
		}

		/// <summary>
		/// Constructor that defines a 2-d point
		/// ("_connW" <see cref="EdgePoint(Vector, double)" />)
		/// </summary>		
		public EdgePoint(double x, double y, double _connF) : this(x,y, 0.0, _connF)
		{
		}

		/// <summary>
		/// Constructor that defines a 2-d point, including connection type
		/// ("_connW" <see cref="EdgePoint(Vector, double)" />)
		/// </summary>		
		public EdgePoint(double x, double y, EdgeSegmentType _connW) : this(x, y, 0.0, (double)_connW)
		{
		}

		/// <summary>
		/// Gets the edge point.
		/// </summary>
		public Vector Point
		{
			get { return point; }
		}

		/// <summary>
		/// Gets the connection factor.
		/// </summary>
		public double ConnectionFactor
		{
			get { return connectionFactor; }
		}

		/// <summary>
		/// Gets the value that denotes to what <see cref="EdgeSegment"/> this point serves as
		/// initial point (connects).
		/// </summary>
		public EdgeSegmentType ConnectionType
		{
			get
			{
				// The factor is compared within 1e-14 because it is a double: 0 is open, 1 is
				// line, 2 is quadratic Bezier, and any other value, such as a weight of 0.7, reads
				// as undefined.
				if (Math.Abs(connectionFactor - 0.0) < 1e-14)
					return EdgeSegmentType.esOpen;
					
				else if (Math.Abs(connectionFactor - 1.0) < 1e-14)
					return EdgeSegmentType.esLine;
				
				else if (Math.Abs(connectionFactor - 2.0) < 1e-14)
					return EdgeSegmentType.esBezier2;

				else
					return EdgeSegmentType.esUndef;
			}
		}

		/// <summary>
		/// Attaches this point to the next edge segment -- initial point of <see cref="EdgeSegment"/>
		/// </summary>
		public void ConnectToNext(EdgeSegmentType cw)
		{
			connectionFactor = (double)cw;
		}

		/// <summary>
		/// Apply linear transformation on <see cref="Point"/> in such a way, that the resulting
		/// vector is the transformed vector, without inverted "Z coordinate" (well without negation)
		/// </summary>
		/// <param name="a">Transformation matrix in 3-d space</param>
		/// <returns>Z-coordinate of transformed vector</returns>
		public double ApplyTransformation(Affine a)
		{
			// The point is replaced, so applying the same transformation twice moves it twice.
			point = a.ApplyTransformation(point, true);
			return point.Z;
		}

		/// <summary>
		/// Apply linear transformation on <see cref="Point"/> in such a way, that the resulting
		/// vector is the transformed vector, without inverted "Z coordinate" (well without negation)
		/// </summary>
		/// <param name="a">Transformation matrix in 3-d space</param>
		/// <returns>Y-coordinate of transformed vector</returns>
		public double ApplyTransformation4Revolved(Affine a)
		{
			// Same transformation as ApplyTransformation, but returns Y, the coordinate used for
			// revolved shapes.
			point = a.ApplyTransformation(point, true);
			return point.Y;
		}

		/// <summary>
		/// Apply linear transformation on <see cref="Point"/> in such a way, that the resulting vector is the transformed vector, without inverted
		/// "Z coordinate" (well without negation)
		/// </summary>
		/// <param name="a">Transformation matrix in 3-d space</param>
		/// <returns>Z-coordinate of transformed vector</returns>
		public double ApplyTransformationInverse(Affine a)
		{
			point = a.ApplyTransformationInverse(point, true);
			return point.Z;
		}

		/// <summary>
		/// Apply linear transformation on <see cref="Point"/> in such a way, that the resulting
		/// vector is the transformed vector, without inverted "Z coordinate" (well without negation)
		/// </summary>
		/// <param name="a">Transformation matrix in 3-d space</param>
		/// <returns>Y-coordinate of transformed vector</returns>
		public double ApplyTransformationInverse4Revolved(Affine a)
		{
			point = a.ApplyTransformationInverse(point, true);
			return point.Y;
		}

		/// <summary>
		/// Calculates how many bytes is needed to represent this class
		/// </summary>
		/// <returns></returns>
		public static int SizeOf()
		{
			// Eight bytes for the connection factor double plus the bytes of the point.
			return 8 + Vector.SizeOf();
		}

		/// <summary>
		/// Copies self into other  
		/// parameter by reference and returns how 
		/// many bytes were used. 
		/// </summary>
		/// <param name="to"></param>
		/// <returns></returns>
		public int Copy(ref EdgePoint to)
		{
			// A fresh Vector is made so the two edge points share no coordinates.
			to.point = new Vector(point);
			to.connectionFactor = connectionFactor;

			return SizeOf();
		}

		/// <summary>
		/// Returns default ASAP format of Edge points
		/// </summary>
		/// <returns></returns>
		public static string GetASAPFormat()
		{
			return "{0} {1}";
		}
		/// <summary>
		/// Formats the edge point with the ASAP default format, where the connection
		/// factor is written with six decimal places. For this version
		/// the "z" coordinate is used, as EdgePoint.Point is 3-d.
		/// </summary>	
		public string ASAPString()
		{
			// Placeholder 0 is the point, written with its three coordinates separated by spaces,
			// and 1 is the factor.
			return Format(GetASAPFormat(), "{0} {1} {2}");			               
		}

		/// <summary>
		/// Returns python tuple format
		/// </summary>
		/// <returns></returns>
		public static string GetPythonFormat()
		{
			return "({0}, {1})";
		}
		/// <summary>
		/// Formats the edge point in python tuple format,
		/// </summary>	
		public string PythonString(string varname = "")
		{
			// A null or empty name gives a bare tuple; otherwise an assignment such as "p = (...)"
			// is produced.
			if (varname == null || varname == "")
				return Format(GetPythonFormat(), Vector.GetPythonFormat());
			else
				return Format( varname + " = " + GetPythonFormat(), Vector.GetPythonFormat());
		}

		/// <summary>
		/// Returns the default edge-point format
		/// </summary>
		/// <returns></returns>
		public static string GetDefaultFormat()
		{
			return "[{0}, {1}]";
		}


		/// <summary>
		/// Formats the edge point with the default format, where the connection
		/// factor is written with six decimal places. For this version
		/// the "z" coordinate is used, as EdgePoint.Point is 3-d.
		/// </summary>
		public string Format()
		{	
			return Format(GetDefaultFormat(), "{0}, {1}, {2}");
		}

		#region Format_String
		/// <summary>
		/// Formats the edge point, where in argument format -- the first parameter (0) is dedicated to
		/// the edge point, and the second (1) is used for the connection factor. The vector
		/// format is provided to format the "Point".
		/// </summary>
		/// <param name="format"></param>
		/// <param name="vecFormat">format of the point coordinates</param>
		public string Format(string format, string vecFormat)
		{
			// The factor always has six decimal places, e.g. 2 is written as 2.000000.
			return string.Format(format,
				point.Format(vecFormat),
				RTMath.SFormat.Format(connectionFactor, "0.000000")
			);
		}
		#endregion

		/// <summary>
		/// Provides a default ToString implementation
		/// </summary>
		/// <returns>A string that represents this edge point.</returns>
		public override string ToString()
		{
			return Format(GetDefaultFormat(),"{0}, {1}, {2}");
		}
	}
}
