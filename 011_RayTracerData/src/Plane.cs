/*
 * Plane is a flat surface at local z = zpos, optionally clipped by an aperture in the x-y plane.
 * The double and Difvar intersection overloads each produce at most one ray distance and then
 * apply the aperture test, which an aperture of type NONE skips. The double form also fills one
 * surface coordinate pair. Extents, area, normal and the implicit function z - zpos follow from
 * zpos and the aperture. The text methods combine zpos with the aperture's and the
 * transformation's text.
 */
using System;
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// A Plane implements SurfaseGeometry and represents an aperaturized plane.
	/// The plane is at Z = 0 by deault.
	/// </summary>
	public class Plane : SurfaceGeometry
	{
		private Aperture aperture;
		private double zpos;
		
		#region Constructors
		/// <summary>
		/// Passes new Aperture(_aperture) rather than the argument itself, unlike the two-argument
		/// constructor, which stores the instance it is given.
		/// </summary>
		public Plane(Aperture _aperture) : this(0, new Aperture(_aperture)){
			
		}
		public Plane(double _zpos, Aperture _aperture) {
			this.aperture = _aperture;
			this.zpos = _zpos;
			this.localBox = GetLocalBox();
		}
		#endregion
		#region Plane specific Properties
		/// <summary>
		/// Returns the Z position of the plane
		/// </summary>
		public double ZPos {
			set {
				this.zpos = value;
			}
			get {
				return this.zpos;
			}
		}
		/// <summary>
		/// Returns the aperture of the plane
		/// </summary>
		public Aperture Aperture {
			set {
				// Calls Set on the aperture already held instead of replacing the reference.
				this.aperture.Set(value);
			}
			get {
				return this.aperture;
			}
		}
		public override int MaxHits {
			get {
				return 1;
			}
		}
		public override Box GetLocalExtents() {
			Box b = aperture.GetLocalExtents();
			// A plane has no depth, so the aperture's box is flattened to z = zpos.
			b.MinExtents.Z = zpos;
			b.MaxExtents.Z = zpos;
			return b;
		}
		public override double Area {
			get {
				return this.aperture.Area;
			}
		}
		#endregion
		
		#region Ray Intersections
		public override int IntersectWithTransformedRay(Ray transformedRay, 
			ref double[] results, ref double[] us, ref double[] vs) {

			int numHits = SurfaceIntersection.PlaneIntersection(transformedRay.Position, transformedRay.Direction, zpos,
				ref results);

			// Zero or fewer hits ends the test before results[0] is read.
			if(numHits <= 0) return 0;

			Vector localInt = transformedRay.Position + results[0] * transformedRay.Direction;
			// us[0] and vs[0] are filled before the aperture test, so they are written even when
			// the hit is then rejected.
			SurfaceIntersection.PlaneUV(localInt, ref us[0], ref vs[0]);

			if (aperture.Type == ApertureType.NONE)
		      return 1;

		    return aperture.IsInside(localInt.X, localInt.Y) ? 1 : 0;
		}
		public override Vector GetNormalLocal(Vector position) {
			return SurfaceIntersection.PlaneNormalLocal();
		}
		public override double EvaluateFunctionLocal(Vector position) {
			return SurfaceIntersection.PlaneFunction(zpos, position.Z);
		}
		#endregion
		public static new int SizeOf() {
			return Geometry.SizeOf() + Aperture.SizeOf() + 8;
		}
		public new int Copy(ref Plane to) {
			Geometry temp = (Geometry)to;
			base.Copy(ref temp);
			to.aperture.Set(this.aperture);
			to.zpos = this.zpos;
			
			return SizeOf() - 8;
		}
		public override int IntersectWithTransformedRay(DifRay transformedRay, ref Difvar[] results) {
			Difvar dddz = transformedRay.Direction.Z;
			Difvar ppz = transformedRay.Position.Z - this.zpos;
			// A direction z below 1e-10 in magnitude counts as parallel to the plane.
			if (Difvar.Abs(dddz) < 1e-10)
				return 0;   //parallel, no solution
			// This is the distance at which z reaches zpos. Starting at z = 5 with zpos = 0 and
			// direction z = -1, v = -(5 - 0) / -1 = 5.
			Difvar v = -ppz / dddz;
			// Distances up to 1e-10, including the start point itself, are rejected.
			if (v < 1e-10)
				return 0; //intersection before ray start
			// results[0] is written before the aperture check, so a return of 0 can still leave a
			// value there; callers go by the returned count.
			results[0] = v;
			if (this.aperture.Type == ApertureType.NONE)
				return 1;
			double x = (transformedRay.Position.X + v * transformedRay.Direction.X).V;
			double y = (transformedRay.Position.Y + v * transformedRay.Direction.Y).V;
			return this.aperture.IsInside(x, y) ? 1 : 0;

		}
		public override DifVector GetGradientLocal(DifVector position) {
			return SurfaceIntersectionDif.PlaneNormalLocal();
		}
		public override double EvaluateFunctionLocal(DifVector position) {
			return position.Z.V - this.zpos;
		}
		#region String Methods
		public static string GetASAPFormat() {
			return "  PLANE Z {0} {1}\n" +
				"  {2}";
		}
		//format without tailing
		public override string ASAPString() {
			return ASAPBaseString() + String.Format(GetASAPFormat(), RTMath.SFormat.Format(zpos, "0.000000"), aperture.ASAPString(), transformation.ASAPString());
		}
		public static string GetPythonFormat() {
			return "{{\"type\": \"plane\", \"z\": {0}, \"aperture\": {1}, \"transformation\": {2}}}";		
		}
		public string PythonString(string varname = "") {
			if (varname == null || varname == "")
				return String.Format(GetPythonFormat(), RTMath.SFormat.Format(zpos, "0.000000"), aperture.PythonString(""), transformation.PythonString(""));
			else
				return String.Format(varname + " = " + GetPythonFormat(), RTMath.SFormat.Format(zpos, "0.000000"), aperture.PythonString(""), transformation.PythonString(""));
		}

		public string Format(string format, string apertureFormat, string affineFormat, string matrixFormat) {
			return String.Format(format, RTMath.SFormat.Format(zpos, "0.000000"), aperture.Format(apertureFormat),
				transformation.Format(affineFormat, matrixFormat));
		}
		public static string GetDefaultFormat() {
			return "Plane:\n z = {0}\n Aperture: {1}\n Affine:\n{2}";
		}
		public override string ToString() {
			return Format(GetDefaultFormat(), RayTracerData.Aperture.GetDefaultFormat(), RTMath.Affine.GetDefaultFormat(), RTMath.Matrix.GetDefaultFormat());
		}
		#endregion
	}
}
