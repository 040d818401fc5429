using System;
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// Sphere is a solid sphere where inside is filled
	/// </summary>
	public class Sphere : SurfaceGeometry
	{
		double radius;
		/// <summary>
		/// For internal use
		/// </summary>
		/// <param name="transformedRay"></param>
		/// <param name="results"></param>
		/// <returns></returns>
		public override int IntersectWithTransformedRay(DifRay transformedRay, ref Difvar[] results) {
			// Solves a t² + 2b t + c = 0 for the ray parameter t, with b as half the linear term,
			// so d is a quarter of the usual discriminant.
			Difvar a = DifVector.Dot(transformedRay.Direction, transformedRay.Direction);
			Difvar b = DifVector.Dot(transformedRay.Position, transformedRay.Direction);
			Difvar c = DifVector.Dot(transformedRay.Position, transformedRay.Position) - Radius * Radius;
			Difvar d = b * b - a * c;

			// A discriminant within 1e-14 of zero is handled as a grazing ray and gives at most
			// one hit.
			if (Difvar.Abs(d) < 1e-14) {
				Difvar t = -b / a;
				if (t > 1e-10) {
					results[0] = t;
					return 1;
				}
				return 0;
			} else if (d < 0)
				return 0;

			int numSols = 0;
			d = Difvar.Sqrt(d);
			for(int i=0;i<2;i++) {
				// Since a is positive for a nonzero direction, i = 0 gives the nearer root first.
				// Example: position (0,0,-5), direction (0,0,1), radius 1 gives a = 1, b = -5, c =
				// 24, d = 1 and hits at t = 4 and t = 6.
				Difvar sol = (-b + (i == 0 ? -1 : 1) * d)/a;
				// Hits at t up to 1e-10 are dropped, so a ray starting on the surface does not hit
				// it again at its own origin.
				if(sol > 1e-10) {
					results[numSols] = sol;
					numSols++;
				}
			}
			return numSols;
		}
		public override DifVector GetGradientLocal(DifVector position) {
			return SurfaceIntersectionDif.SphereNormalLocal(position);
		}
		public override double EvaluateFunctionLocal(DifVector position) {
			// Negative inside, zero on the surface, positive outside.
			return (DifVector.Dot(position,position) - Radius * Radius).V;
		}
		#region Properties
		/// <summary>
		/// The sphere center
		/// </summary>
		public Vector Center {
			set {
				this.ShiftTo(value);
			}
			get {
				// The center is the translation part of the transformation; the radius is kept
				// apart from it.
				return this.transformation.T;
			}
		}
		/// <summary>
		/// The sphere radius
		/// </summary>
		public double Radius {
			set {
				this.radius = value;
			}
			get {
				return this.radius;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Create a sphere at the origin with given radius
		/// </summary>
		/// <param name="sphereRadius">Radius</param>
		public Sphere(double sphereRadius = 1.0) {
			this.radius = sphereRadius;
			this.localBox = GetLocalBox();
		}

		/// <summary>
		/// Create a shpere with given radius and center coodinates
		/// </summary>
		/// <param name="sphereCenterPoint">Center point</param>
		/// <param name="sphereRadius">Radius</param>
		public Sphere(Vector sphereCenterPoint, double sphereRadius = 1.0) : this(sphereRadius){
			// Runs after the radius constructor, so localBox is built about the origin in local
			// coordinates.
			ShiftTo(sphereCenterPoint);
		}

		#endregion

		#region Ray Intersections

		/// <summary>
		/// Returns the maximum amount of intersection points of a line and this sphere
		/// </summary>
		public override int MaxHits { get { return 2; } }
		public override int IntersectWithTransformedRay(Ray transformedRay, 
			ref double[] results, ref double[] us, ref double[] vs) {
			
			int numHits = SurfaceIntersection.SphereIntersection(transformedRay.Position, transformedRay.Direction,
				radius, ref results);
			for(int i=0;i<numHits;i++) {
				Vector localIntPoint = transformedRay.Position + results[i] * transformedRay.Direction; //intersection position
				SurfaceIntersection.SphereUV(localIntPoint, ref us[i], ref vs[i]);
			}
			return numHits;
		}
		public override Vector GetNormalLocal(Vector position) {
			return SurfaceIntersection.SphereNormalLocal(position);
		}
		public override double EvaluateFunctionLocal(Vector position) {
			return SurfaceIntersection.SphereFunction(radius, position);
		}
		public override Box GetLocalExtents() {
			// The local box is a cube of side 2r about the origin; r = 2 spans -2 to 2 on each
			// axis.
			return new Box(new Vector(-radius, -radius, -radius), new Vector(radius, radius, radius), true);
		}
		public override double Area {
			get {
				return 4.0 * Math.PI * radius * radius;
			}
		}
		#endregion
		public static new int SizeOf() {
			// The 8 covers the radius double.
			return Geometry.SizeOf() + 8;
		}
		public new int Copy(ref Sphere to) {
			// A ref argument must match the parameter type exactly, so the Sphere reaches the base
			// Copy through a Geometry variable.
			Geometry temp = (Geometry)to;
			base.Copy(ref temp);
			to.radius = this.radius;

			return SizeOf() - 8;
		}
		#region String Methods
		//format with radius and affine
		public static string GetASAPFormat() {
			// {0} fills all three semi-axes so the ellipsoid is a sphere; {1} is the
			// transformation.
			return "  ELLIPSOID {0} {0} {0} 3@(0)\n" +
				"  {1}";
		}

		//format without tailing
		public override string ASAPString() {
			return ASAPBaseString() + String.Format(GetASAPFormat(), RTMath.SFormat.Format(radius, "0.000000"), transformation.ASAPString());
		}
		public static string GetPythonFormat() {
			// Doubled braces are literal braces in String.Format.
			return "{{\"type\": \"sphere\", \"r\": {0}, \"transformation\": {1}}}";		
		}
		public string PythonString(string varname = "") {
			// A null or empty varname gives a bare expression; otherwise the text is an assignment
			// to varname.
			if (varname == null || varname == "")
				return String.Format(GetPythonFormat(), RTMath.SFormat.Format(radius, "0.000000"), transformation.PythonString(""));
			else
				return String.Format(varname + " = " + GetPythonFormat(), RTMath.SFormat.Format(radius, "0.000000"), transformation.PythonString(""));
		}
		public string Format(string format, string affineFormat, string matrixFormat) {
			return String.Format(format, RTMath.SFormat.Format(radius, "0.000000"),
				transformation.Format(affineFormat, matrixFormat));
		}
		public static string GetDefaultFormat() {
			return "Sphere:\n r = {0}\n Affine:\n{1}";
		}
		public override string ToString() {
			return Format(GetDefaultFormat(), RTMath.Affine.GetDefaultFormat(), RTMath.Matrix.GetDefaultFormat());
		}
		#endregion
	}
}
