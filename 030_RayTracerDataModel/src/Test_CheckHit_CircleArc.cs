/*
 * Console checks of CircleArc: CheckHit builds an arc from two points about a centre and prints
 * whether the origin hits it, and PlanarAngle prints the angle between two 2D points in radians
 * and degrees, for both orders.
 */
using System;

namespace RayTracerDataModel
{
	/// <summary>
	/// Test.
	/// </summary>
	public static class Test_CheckHit_CircleArc
	{
		/// <summary>
		/// Checks the hit on a Circle.
		/// </summary>
		public static void CheckHit()
		{
			Console.WriteLine ("Method CheckHit in RayTracerDataModel.CircleArc");
			// Start and end both lie about 1.0 from center (squared distances 1.000003 and
			// 0.999999), while the test point (0,0) lies about 0.958 from it, inside the circle.
			Vector startpoint = new Vector(1.1,-0.627,0.0,0.0);
			Vector endpoint = new Vector(-0.514,-0.2,0.0,0.0);
			Vector center = new Vector(0.1521747,-0.945795,0.0,0.0);
			Vector an = new Vector(0.0,0.0,1.0,1.0);
			
			Console.WriteLine("StartPoint: "+startpoint.ToString());
			Console.WriteLine("EndPoint: "+endpoint.ToString());
			Console.WriteLine("Center: "+center.ToString());
			
			Point2d test = new Point2d(0.0,0.0);
			Console.WriteLine("TestPoint: "+test.ToString());
			
			CircleArc ARC = new CircleArc(startpoint,endpoint,center,an);
			Console.WriteLine(".CheckHit(TestPoint): "+ARC.CheckHit (test).ToString());
		}
		
		/// <summary>
		/// Planars the angle.
		/// </summary>
		public static void PlanarAngle()
		{
			Point2d a = new Point2d(-1.0,0.0);
			Point2d b = new Point2d(-0.707,-0.707);
			double aZ = -1.0;
			
			Console.WriteLine("StartPoint: "+a.ToString());
			Console.WriteLine("EndPoint: "+b.ToString());
			Console.WriteLine("AxisZ: "+aZ.ToString());
			// Swapping the points shows whether the result depends on order; the two points are 45
			// degrees apart.
			Console.WriteLine(".PlanarAngle(StartPoint,EndPoint,AxisZ): "+CircleArc.PlanarAngle(a,b,aZ).ToString()+
			                  " ("+((CircleArc.PlanarAngle(a,b,aZ))/Math.PI)*180.0+" deg)");
			Console.WriteLine(".PlanarAngle(EndPoint,StartPoint,AxisZ): "+CircleArc.PlanarAngle(b,a,aZ).ToString()+
			                  " ("+((CircleArc.PlanarAngle(b,a,aZ))/Math.PI)*180.0+" deg)");
			
		}
	}
}
