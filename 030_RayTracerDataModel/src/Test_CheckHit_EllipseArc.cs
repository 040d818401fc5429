/*
 * Builds an EllipseArc from start and end points, a centre and two axis vectors, then prints its
 * inputs and CheckHit of the origin.
 */
using System;

namespace RayTracerDataModel
{
	/// <summary>
	/// Test file for the EllipseArc Class.
	/// </summary>
	public static class Test_CheckHit_EllipseArc
	{
		/// <summary>
		/// Checks the hit at the EllipseArc.
		/// </summary>
		public static void CheckHit()
		{
			Console.WriteLine ("Method CheckHit in RayTracerDataModel.EllipseArc");
			Vector startpoint = new Vector(0.183,-0.256,0.0,0.0);
			Vector endpoint = new Vector(0.896,0.033,0.0,0.0);
			Vector center = new Vector(0.662,-0.601,0.0,0.0);
			
			// Each axis is the offset from center to a given point, set to its radius; the offsets
			// are about 0.860 and 0.555 long already and nearly perpendicular. In these axes start
			// and end give (u/a)²+(v/b)² ≈ 1.00, on the ellipse, and the origin about 2.4, outside
			// it.
			Vector majorAxis = new Vector(1.421,-0.197,0.0,0.0);
			majorAxis = new Vector(majorAxis.X-center.X,majorAxis.Y-center.Y,0.0,0.0);
			majorAxis.Length = 0.86;
			
			Vector minorAxis = new Vector(0.401,-0.111,0.0,0.0);
			minorAxis = new Vector(minorAxis.X-center.X,minorAxis.Y-center.Y,0.0,0.0);
			minorAxis.Length = 0.555;
			
			Console.WriteLine("StartPoint: "+startpoint.ToString());
			Console.WriteLine("EndPoint: "+endpoint.ToString());
			Console.WriteLine("Center: "+center.ToString());
			Console.WriteLine("MajorAxis: "+majorAxis.ToString());
			Console.WriteLine("MajorAxis Length (== Major Radius): "+majorAxis.Length.ToString());
			Console.WriteLine("MinorAxis: "+minorAxis.ToString());
			Console.WriteLine("MinorAxis Length (== Minor Radius): "+minorAxis.Length.ToString());
			
			Point2d test = new Point2d(0.0,0.0);
			Console.WriteLine("TestPoint: "+test.ToString());
			
			EllipseArc ARC = new EllipseArc(startpoint,endpoint,center,majorAxis,minorAxis);
			Console.WriteLine(".CheckHit(TestPoint): "+ARC.CheckHit (test).ToString());
		}
	}
}
