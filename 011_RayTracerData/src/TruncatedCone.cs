/*
 * TruncatedCone is the side wall of a cone section whose radius changes linearly from ra at z = za
 * to rb at z = zb along the local z axis, with no end caps counted in its area. The Difvar
 * intersection solves the quadratic itself and clips the roots to the z span. The double overload
 * delegates to SurfaceIntersection and zeroes the surface coordinates. Extents, area and the
 * implicit function x^2 + y^2 - R(z)^2 come directly from the four fields. The text methods write
 * those fields together with the transformation's text.
 */
using System;
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// TrunctedCone represents a truncated cone orientated along the local Z axis
	/// </summary>
	public class TruncatedCone : SurfaceGeometry
	{
		private double za, zb, ra, rb;

		#region Ray Intersections
		public override int IntersectWithTransformedRay(DifRay transformedRay, ref Difvar[] results) {
			DifVector po = transformedRay.Position;
			DifVector pd = transformedRay.Direction;

			// zs is the start height scaled so that za maps to 0 and zb to 1, and zds is its
			// change per unit distance. Both divide by zb - za, so za must differ from zb.
			Difvar zs = (po.Z - za)/(zb-za);
			Difvar zds = pd.Z / (zb - za);

			double dr = rb - ra;
			// The wall radius along the ray is R0 + R1 t, where R0 is the radius at the ray start
			// and R1 its change per unit t.
			Difvar R0 = ra + dr * zs;
			Difvar R1 = dr * zds;

			// Substituting into x^2 + y^2 = (R0 + R1 t)^2 gives K2 t^2 + 2 K1 t + K0 = 0, with K1
			// half the linear coefficient.
			Difvar K0 = po.X * po.X + po.Y * po.Y - R0 * R0;
			Difvar K1 = po.X * pd.X + po.Y * pd.Y - R0 * R1;
			Difvar K2 = pd.X * pd.X + pd.Y * pd.Y - R1 * R1;

			Difvar[] sols = new Difvar[2];
			int[] numSol = new int[2];
			int Num = 0;

			PolynomialSolver.SolveQuadratic2(K2, K1, K0, ref Num, ref sols, ref numSol, true);
			if (Num == 0)
				return 0;

			if (numSol[0] == 2)
				return 0; //this case can be solved separately

			int j = 0;
			for (int i = 0; i < Num; i++) {
				Difvar z = transformedRay.GetPositionAt(sols[i]).Z;
				// A root whose z lies outside the span between za and zb (in either order) meets
				// the cone beyond the section and is skipped.
				if ((z > Math.Max(this.zb, this.za)) || (z < Math.Min(this.zb, this.za)))
				{
					//outside of the cone section
				} else {
					results[j++] = sols[i];
				}
			}
			return j;
		}
		public override DifVector GetGradientLocal(DifVector position) {
			return SurfaceIntersectionDif.TruncatedConeNormalLocal(position, this.ra, this.rb, this.za, this.zb);
		}
		public override double EvaluateFunctionLocal(DifVector position) {
			double rho2 = (position.X * position.X + position.Y * position.Y).V;
			double z = position.Z.V;
			// The radius is a linear interpolation. With za = 0, ra = 1, zb = 2 and rb = 3, z = 1
			// gives (3 + 1) / 2 = 2, so a point at distance 2 from the axis evaluates to 4 - 4 =
			// 0.
			double Rz = (rb * (z - za) + ra * (zb - z)) / (zb - za);

			return rho2 - Rz * Rz;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Allows creation of a cone with base radii (za,ra) and (zb,rb)
		/// </summary>
		/// <param name="_za">Position on the Z axis for one end</param>
		/// <param name="_ra">Radius at this end z = za</param>
		/// <param name="_zb">Position on the Z axis for the other end</param>
		/// <param name="_rb">Radius at this end z = zb</param>
		public TruncatedCone(double _za, double _ra, double _zb, double _rb) {
			za = _za;
			zb = _zb;
			ra = _ra;
			rb = _rb;
			localBox = GetLocalBox();
		}
		public TruncatedCone() : this(0, 0, 0, 0) {}
		#endregion

		#region Ray Intersections
		public override int MaxHits {
			get {
				return 2;
			}
		}
		public override int IntersectWithTransformedRay(Ray transformedRay, 
			ref double[] results, ref double[] us, ref double[] vs) {
			
			int numHits = SurfaceIntersection.TruncatedConeIntersection(transformedRay.Position, transformedRay.Direction,
				za, ra, zb, rb, ref results);
			for(int i=0;i<numHits;i++) {
				//define coordinates at the moment unused
				us[i] = 0.0;
				vs[i] = 0.0;
			}
			return numHits;
		}
		public override Vector GetNormalLocal(Vector position) {
			return SurfaceIntersection.TruncatedConeNormalLocal(za, ra, zb, rb, position);
		}
		public override double EvaluateFunctionLocal(Vector position) {
			return SurfaceIntersection.TruncatedConeFunction(za, ra, zb, rb, position);
		}
		public override Box GetLocalExtents() {
			// The x and y half-width is the larger radius, and the z range is za and zb in
			// ascending order.
			return new Box(new Vector(-Math.Max(ra, rb), -Math.Max(ra, rb), Math.Min(za, zb)),
				new Vector(Math.Max(ra, rb), Math.Max(ra, rb), Math.Max(za, zb)), true);
		}
		public override double Area {
			get {
				// Lateral area is pi (ra + rb) times the slant length. With ra = 1, rb = 3, za = 0
				// and zb = 2 this gives pi * 4 * sqrt(8), about 35.5.
				return Math.PI * (rb + ra) * Math.Sqrt((zb - za) * (zb - za) + (rb - ra) * (rb - ra));
			}
		}
		#endregion

		public static new int SizeOf() {
			return Geometry.SizeOf() + 32;
		}

		public new int Copy(ref TruncatedCone to) {
			Geometry temp = (Geometry)to;
			base.Copy(ref temp);
			to.za = za;
			to.ra = ra;
			to.zb = zb;
			to.rb = rb;

			return SizeOf() - 8;
		}
		#region String Methods
		public static string GetASAPFormat() {
			// Placeholders {1} and {3} each appear twice, so each end radius is written twice.
			return "  TUBE Z {0} {1} {1} {2} {3} {3}\n" +
				"  {4}";
		}
		public override string ASAPString() {
			return  ASAPBaseString() + 
				String.Format(GetASAPFormat(), RTMath.SFormat.Format(za, "0.000000"),
					RTMath.SFormat.Format(ra, "0.000000"),
					RTMath.SFormat.Format(zb, "0.000000"),
					RTMath.SFormat.Format(rb, "0.000000"),
					transformation.ASAPString());
		}
		public static string GetPythonFormat() {
			return "{{\"type\": \"truncatedcone\", \"za\": {0}, \"ra\": {1}, \"zb\": {2}, \"rb\": {3}, \"transformation\": {4}}}";		
		}
		public string PythonString(string varname = "") {
			if (varname == null || varname == "")
				return String.Format(
					GetPythonFormat(),
					RTMath.SFormat.Format(za, "0.000000"),
					RTMath.SFormat.Format(ra, "0.000000"),
					RTMath.SFormat.Format(zb, "0.000000"),
					RTMath.SFormat.Format(rb, "0.000000"),
					transformation.PythonString("")
				);
			else
				return String.Format(
					varname + " = " + GetPythonFormat(),
					RTMath.SFormat.Format(za, "0.000000"),
					RTMath.SFormat.Format(ra, "0.000000"),
					RTMath.SFormat.Format(zb, "0.000000"),
					RTMath.SFormat.Format(rb, "0.000000"),
					transformation.PythonString("")
				);
		}
		public string Format(string format, string affineFormat, string matrixFormat) {
			return String.Format(format, RTMath.SFormat.Format(za, "0.000000"), RTMath.SFormat.Format(ra, "0.000000"),
				RTMath.SFormat.Format(zb, "0.000000"), RTMath.SFormat.Format(rb, "0.000000"),
				transformation.Format(affineFormat, matrixFormat));
		}
		public static string GetDefaultFormat() {
			return "TruncatedCone:\n za = {0}, ra = {1}, zb = {2}, rb = {3}\n Affine:\n{4}";
		}
		public override string ToString() {
			return Format(GetDefaultFormat(), RTMath.Affine.GetDefaultFormat(), RTMath.Matrix.GetDefaultFormat());
		}
		#endregion
	}
}
