/*
 * Conicoid models a rotationally symmetric conic surface with curvature radius rcurv and conic
 * constant kappa, cut by an aperture in the local x-y plane. Ray intersection comes in two forms:
 * a plain-double form that delegates to SurfaceIntersection, and a Difvar form that solves the
 * quadratic itself. Both keep only roots on the vertex-side branch whose x-y point lies in the
 * aperture and within the radius where the sag stays real. Normals, the implicit function and
 * extents are computed in local coordinates. The text methods combine the two parameters with the
 * aperture's and the transformation's own text.
 */
using System;
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// Conicoid is a surface with constant curvature.
	/// </summary>
	public class Conicoid : SurfaceGeometry
	{
		private double rcurv;
		private double kappa;
		private Aperture aperture;

		#region Constructors
		/// <summary>
		/// Forwards to the other constructor with kappa moved last, so it can default to 0.
		/// </summary>
		public Conicoid(double _rcurv, Aperture ap, double _kappa = 0.0) : this(_rcurv, _kappa, ap){
			
		}
		public Conicoid(double _rcurv, double _kappa, Aperture _aperture) {
			this.aperture = _aperture;
			this.rcurv = _rcurv;
			this.kappa = _kappa;
			this.localBox = GetLocalBox();
		}
		#endregion
		#region Ray Intersections
		public override int MaxHits {
			get {
				return 2;
			}
		}
		public override int IntersectWithTransformedRay(Ray transformedRay, 
			ref double[] results, ref double[] us, ref double[] vs) {
			
			// res holds up to two raw roots, and only accepted ones are copied into results, so
			// the returned count can be smaller than numHits.
			double[] res = new double[2];
			int numHits = SurfaceIntersection.ConicoidIntersection(transformedRay.Position, transformedRay.Direction,
				this.rcurv, this.kappa, ref res);
			double z = 0;
			int count = 0;
			double localIntPointX = 0, localIntPointY = 0;
			
		    for (int i = 0; i < numHits; i++)
		    {
		      z = transformedRay.Position.Z + res[i] * transformedRay.Direction.Z;
		      // Keeps the branch where (1 + kappa) z / rcurv is below 1. For rcurv = 10 and kappa
		      // = 0, a root at z = 2 gives 0.2 and is kept, while one at z = 18 gives 1.8 and is
		      // dropped.
		      if (1.0 > (1.0 + kappa) * z / rcurv)
		      {
				localIntPointX = transformedRay.Position.X + res[i] * transformedRay.Direction.X;
				localIntPointY = transformedRay.Position.Y + res[i] * transformedRay.Direction.Y;
				// A root also needs its x-y point inside the aperture and its radial distance
				// accepted by ConicoidCheckSqrt.
				if (this.aperture.IsInside(localIntPointX, localIntPointY) && 
					SurfaceIntersection.ConicoidCheckSqrt(rcurv,kappa,Math.Sqrt(localIntPointX * localIntPointX + localIntPointY * localIntPointY))) {
					results[count++] = res[i];
				}
		      }
		    }

			//set uv to null
			for (int i = 0; i < count; i++) {
				//null for no calculated text
				us[i] = 0;
				vs[i] = 0;
			}
			return count;
		}

		public override Vector GetNormalLocal(Vector position) {
			return SurfaceIntersection.ConicoidNormalLocal(rcurv, kappa, position);
		}
		public override double EvaluateFunctionLocal(Vector position) {
			return SurfaceIntersection.ConicoidFunction(rcurv, kappa, position);
		}
		public override Box GetLocalExtents() {
			// The radial span comes from the lengths of the aperture's (DX, DY) and (AX, AY)
			// pairs: it runs from their difference, clamped at 0, up to their sum.
			double rmin = Math.Sqrt(aperture.DX * aperture.DX + aperture.DY * aperture.DY);
			double rmax = Math.Sqrt(aperture.AX * aperture.AX + aperture.AY * aperture.AY);
			double tmp = rcurv * rcurv / (kappa + 1);
			double zMin1 = SurfaceIntersection.GetZComponent(rcurv, kappa, Math.Max(0.0, rmin - rmax)); 
			double zMin2 = SurfaceIntersection.GetZComponent(rcurv, kappa, tmp);
			double zMax1 = SurfaceIntersection.GetZComponent(rcurv, kappa, (rmin + rmax)); 
			double zMax2 = SurfaceIntersection.GetZComponent(rcurv, kappa, tmp);
			// Each z bound is taken at its radius when ConicoidCheckSqrt accepts that radius, and
			// from tmp otherwise. The two values are then ordered with Min and Max before they
			// replace the aperture box's Z range.
			double zMin = SurfaceIntersection.ConicoidCheckSqrt(rcurv, kappa, Math.Max(0.0, rmin - rmax)) ? zMin1 : zMin2;
			double zMax = SurfaceIntersection.ConicoidCheckSqrt(rcurv, kappa, (rmin + rmax)) ? zMax1 : zMax2;
			Box b = aperture.GetLocalExtents();
			b.MinExtents.Z = Math.Min(zMin, zMax);
			b.MaxExtents.Z = Math.Max(zMin, zMax);
			return b;
		}
		public override double Area {
			get {
				throw new NotImplementedException();
			}
		}
		#endregion
		public static new int SizeOf() {
			return Geometry.SizeOf() + Aperture.SizeOf() + 16;
		}

		public new int Copy(ref Conicoid to) {
			Geometry temp = (Geometry)to;
			base.Copy(ref temp);
			// Set is called on the target's own aperture instead of assigning this aperture to it.
			to.aperture.Set(this.aperture);
			to.rcurv = this.rcurv;
			to.kappa = this.kappa;

			return SizeOf() - 8;
		}

		public override int IntersectWithTransformedRay(DifRay transformedRay, ref Difvar[] results) {
			DifVector po = transformedRay.Position;
		    DifVector pd = transformedRay.Direction;
		
		    double onePk = 1.0 + kappa;
		    // C0, C1 and C2 come from substituting the ray into (1 + kappa) z^2 - 2 rcurv z + x^2
		    // + y^2 = 0. C1 is half the linear coefficient, so the equation reads C2 t^2 + 2 C1 t
		    // + C0 = 0.
		    Difvar C0 = (po.Z * onePk - 2 * rcurv) * po.Z + po.Y * po.Y + po.X * po.X;
		    Difvar C1 = (po.Z * onePk - rcurv) * pd.Z + po.Y * pd.Y + po.X*pd.X;
		    Difvar C2 = pd.X * pd.X + pd.Y * pd.Y + onePk * pd.Z * pd.Z;
		    Difvar[] sols = new Difvar[2];
		    int[] numSol = new int[2]; //buffer
		    int Num = 0;
		
		    PolynomialSolver.SolveQuadratic2(C2, C1, C0, ref Num, ref sols, ref numSol, true);
		    if (Num == 0) {
		    	return 0;
			} else if (numSol[0] == 2) {
				return 0; //this case can be solved separately
			}
			Difvar z = (Difvar)0.0;
			int numSols = 0;
			double localIntPointX = 0, localIntPointY = 0;
			for (int i = 0; i < Num; i++)
			{
				z = po.Z + sols[i] * pd.Z;
				if (1.0 > onePk * z / rcurv)
				{
					// Only the value part .V of the point is used for the aperture and radius
					// tests; the stored result keeps the full Difvar root.
					localIntPointX = (transformedRay.Position.X + sols[i] * transformedRay.Direction.X).V;
					localIntPointY = (transformedRay.Position.Y + sols[i] * transformedRay.Direction.Y).V;
					if (this.aperture.IsInside(localIntPointX, localIntPointY) && 
						CheckIfInside(Math.Sqrt(localIntPointX * localIntPointX + localIntPointY * localIntPointY))) {
						results[numSols++] = sols[i];
					}
				}
			}
			return numSols;
		}
		public override DifVector GetGradientLocal(DifVector position) {
			return SurfaceIntersectionDif.ConicoidNormalLocal(position, this.kappa, this.rcurv);
		}
		public override double EvaluateFunctionLocal(DifVector position) {
			// z less the sag at (x, y), as in the other overload: zero on the surface.
			return position.Z.V - CalculateFunction(position.X.V, position.Y.V);
		}
		#region private
		private bool CheckIfInside(double r) {
			// For kappa <= -1 every radius passes. Otherwise r must not exceed |rcurv| / sqrt(1 +
			// kappa), where the square root in CalculateFunction2 reaches zero; rcurv = 10 and
			// kappa = 0 allow r up to 10.
			if(this.kappa <= -1 || r <= (Math.Abs(this.rcurv) / Math.Sqrt(1 + this.kappa)))
				return true;
			return false;
		}
		private double CalculateFunction(double x, double y) {
			return CalculateFunction2(x * x + y * y);
		}
		private double CalculateFunction(double r) {
			return CalculateFunction2(r * r);
		}
		private double CalculateFunction2(double r2) {
			double r2r2 = r2 / (rcurv * rcurv);
			double onePk = 1.0 + kappa;
			// Sag z = (r^2 / rcurv) / (1 + sqrt(1 - (1 + kappa) r^2 / rcurv^2)). For rcurv = 10,
			// kappa = 0 and r = 6 this is 3.6 / 1.8 = 2. Larger radii than the CheckIfInside limit
			// make Math.Sqrt return NaN.
			return r2r2 * rcurv / (1 + Math.Sqrt(1 - onePk * r2r2));
		}
		#endregion

		public static string GetASAPFormat() {
			return "  OPTICAL Z 0 {0} {1} {2}\n" +
				"  {3}";
		}
		public override string ASAPString() {
			return  ASAPBaseString() + 
				String.Format(GetASAPFormat(), RTMath.SFormat.Format(rcurv, "0.000000"),
					RTMath.SFormat.Format(kappa, "0.000000"),
					this.aperture.ASAPString(), 
					this.transformation.ASAPString());
		}
		public static string GetPythonFormat() {
			// Doubled braces are literal braces for String.Format, so the output is a
			// brace-delimited record with four filled slots.
			return "{{\"type\": \"conicoid\", \"rcurv\": {0}, \"kappa\": {1}, \"aperture\": {2}, \"transformation\": {3}}}";		
		}
		public string PythonString(string varname = "") {
			if (varname == null || varname == "")
				return String.Format(
					GetPythonFormat(),
					RTMath.SFormat.Format(rcurv, "0.000000"),
					RTMath.SFormat.Format(kappa, "0.000000"),
					this.aperture.PythonString(""), 
					this.transformation.PythonString("")
				);
			else
				return String.Format(
					varname + " = " + GetPythonFormat(),
					RTMath.SFormat.Format(rcurv, "0.000000"),
					RTMath.SFormat.Format(kappa, "0.000000"),
					this.aperture.PythonString(""), 
					this.transformation.PythonString("")
				);
		}

		/// <summary>
		/// The format receives rcurv as {0}, kappa as {1}, the aperture text as {2} and the
		/// transformation text as {3}.
		/// </summary>
		public string Format(string format, string apertureFormat, string affineFormat, string matrixFormat) {
			return String.Format(format, RTMath.SFormat.Format(rcurv, "0.000000"),
				RTMath.SFormat.Format(kappa, "0.000000"), aperture.Format(apertureFormat),
				transformation.Format(affineFormat, matrixFormat));
		}
		public static string GetDefaultFormat() {
			return "Conicoid:\n rcurv = {0}, kappa = {1}\n Aperture: {2}\n Affine:\n{3}";
		}
		public override string ToString() {
			return Format(GetDefaultFormat(), Aperture.GetDefaultFormat(), RTMath.Affine.GetDefaultFormat(), RTMath.Matrix.GetDefaultFormat());
		}
	}
}
