using System;

namespace RayTracerDataModel
{
	/// <summary>
	/// Bundle of rays.
	/// </summary>
	public class BundleOfRays
	{
		// Members
		private Ray[] ray;
		/// <summary>
		/// da and db are the offsets in direction-cosine space and are set only by the angular
		/// constructor; dx and dy are the offsets in start position and are set only by the
		/// positional constructor. The other pair stays 0.0, so the _AB methods only make sense for
		/// an angular bundle and the _XY methods only for a positional one; otherwise the
		/// differences are divided by zero.
		/// </summary>
		private double da, db, dx, dy;
		private int numberofrays;
		
		/// <summary>
		/// The constructor builds a family of rays with corrdinates xs,ys,zs, dxs, dys,dzs
		/// that are generated from a reference ray with coordinates a1, a2, a3, da1, da2, da3
		/// </summary>
		/// <param name="theta">polar angle of vector dv</param>
		/// <param name="phi">azimuthal angle of vector dv</param>
		/// <param name="delta">delta is the angular deviation of these rays from the reference ray</param>
		/// <param name="fl">fl = flux</param>
		/// <param name="wavl">wavelength of the ray</param>
		/// <param name="normalize">If (normalize==true) then the length of the ray's direction vector is 1.0.</param>
		public BundleOfRays(double theta, double phi, double delta, double fl = 1.0, double wavl = 0.0, bool normalize = true)
		{
			// The same delta is used for both direction cosines, so the fan is symmetric in the
			// two transverse directions.
			da = delta;
			db = delta;
			double dv1, dv2, dv3;
			// Only the transverse direction cosines are built here: ux = sin(theta)cos(phi), uy =
			// sin(theta)sin(phi). For theta = 90 and phi = 0 this gives ux = 1, uy = 0.
			dv1 = (Math.Sin (MathLib.Radians (theta)));
			dv2 = (Math.Cos (MathLib.Radians (phi)));
			dv3 = (Math.Sin (MathLib.Radians (phi)));
			
			double _0_ = 0.0;
			double ux = dv2*dv1;
			double uy = dv3*dv1;
			
			// Index order matters to every finite-difference method: 0 is the reference ray, 1 and
			// 3 are +/- along the first coordinate, 2 and 4 are +/- along the second.
			numberofrays = 5;
			ray = new Ray[numberofrays];
			// All five rays start at the origin and differ only in their transverse direction
			// cosines; only ray 0 gets true in the first flag position.
			ray [0] = new Ray (_0_, _0_, _0_, (ux), (uy), fl, wavl, (normalize), true, false);
			ray [1] = new Ray (_0_, _0_, _0_, (ux + da), (uy), fl, wavl, (normalize), false, false);
			ray [2] = new Ray (_0_, _0_, _0_, (ux), (uy + db), fl, wavl, (normalize), false, false);
			ray [3] = new Ray (_0_, _0_, _0_, (ux - da), (uy), fl, wavl, (normalize), false, false);
			ray [4] = new Ray (_0_, _0_, _0_, (ux), (uy - db), fl, wavl, (normalize), false, false);
		}
		
		/// <summary>
		/// The constructor builds a family of rays with corrdinates xs,ys,zs, dxs, dys,dzs
		/// that are generated from a reference ray with coordinates a1, a2, a3, da1, da2, da3
		/// </summary>
		/// <param name="theta">polar angle of the beam direction vector</param>
		/// <param name="phi">azimuthal angle of the beam direction vector</param>
		/// <param name="x">x-coordinate of central beam ray</param>
		/// <param name="y">y-coordinate of central beam ray</param>
		/// <param name="dx_">Half width of the beam cross section along x-axis</param>
		/// <param name="dy_">Half width of the beam cross section along y-axis</param>
		/// <param name="fl">fl = flux</param>
		/// <param name="wavl">wavelength of the ray</param>
		/// <param name="normalize">If (normalize==true) then the length of the ray's direction vector is 1.0.</param>
		public BundleOfRays(double theta, double phi, double x, double y, double dx_, double dy_, double fl = 1.0, double wavl = 0.0, bool normalize = true)
		{
			// dx_ and dy_ become the finite-difference step widths, so they must be non-zero for
			// the _XY methods.
			dx = dx_;
			dy = dy_;
			double phi_ = (MathLib.Radians (phi));
			double theta_ = (MathLib.Radians (theta));
			
			numberofrays = 5;
			ray = new Ray[numberofrays];
			// All five rays share one direction and differ only in start point, offset by +/-dx
			// along x and +/-dy along y around the central ray; only ray 0 gets true in the last
			// flag position.
			ray [0] = new Ray (phi_, theta_, x, y, fl, wavl, normalize, true);
			ray [1] = new Ray (phi_, theta_, x + dx, y, fl, wavl, normalize, false);
			ray [2] = new Ray (phi_, theta_, x, y + dy, fl, wavl, normalize, false);
			ray [3] = new Ray (phi_, theta_, x - dx, y, fl, wavl, normalize, false);
			ray [4] = new Ray (phi_, theta_, x, y - dy, fl, wavl, normalize, false);
		}
		
		// Public variables
		/// <summary>
		/// Gets the ray.
		/// </summary>
		/// <value>The ray.</value>
		public Ray[] Ray
		{
			// The array itself is returned, so callers that trace through it change the positions
			// this bundle later differences.
			get{ return ray;}
		}
		
		/// <summary>
		/// Gets the numberofrays.
		/// </summary>
		/// <value>The numberofrays.</value>
		public int Numberofrays
		{
			get{ return numberofrays;}
		}
		
		// Public methods
		/// <summary>
		/// Calculates the differential irradiance (flux per area)
		/// </summary>
		/// <returns>The differential irradiance.</returns>
		public double CalculateDifferentialIrradiance_AB()
		{
			// This result rests on ray 0 alone; the four neighbours are not read.
			return ray[0].CalculateIrradiance_AB (Parametrisation.DirectionCosines);
		}
		
		/// <summary>
		/// Calculates the numerical forward difference irradiance (flux per area)
		/// </summary>
		/// <returns>The numerical forward difference irradiance.</returns>
		public double CalculateNumericalForwardDifferenceIrradiance_AB()
		{
			// Forward differences use only rays 0, 1 and 2, so rays 3 and 4 need not have been
			// traced. The error is first order in da and db.
			double dadx = ((ray[1].Position.X.V) - (ray[0].Position.X.V))/da;
			double dady = ((ray[2].Position.Y.V) - (ray[0].Position.Y.V))/db;
			double dbdx = ((ray[1].Position.Y.V) - (ray[0].Position.Y.V))/da;
			double dbdy = ((ray[2].Position.X.V) - (ray[0].Position.X.V))/db;
			// J is the 2x2 Jacobian determinant of the hit position with respect to the two varied
			// start parameters. A J of zero (a caustic, or rays that never moved) makes the
			// irradiance infinite.
			double J = dadx*dady - dbdx*dbdy;
			
			// Dividing by the start direction's Z component converts the flux density in
			// direction-cosine space into flux per target area. Abs keeps irradiance positive when
			// the mapping flips orientation.
			return ray[0].Flux/Math.Abs(ray[0].Startdirection.Z * J);
		}
		
		/// <summary>
		/// Calculates the numerical central difference irradiance (flux per area)
		/// </summary>
		/// <returns>The numerical central difference irradiance.</returns>
		public double CalculateNumericalCentralDifferenceIrradiance_AB()
		{
			// Central differences use rays 1-4 around ray 0 with a step of 2*da; the error is
			// second order, but all four neighbours must have been traced.
			double dadx = ((ray[1].Position.X.V) - (ray[3].Position.X.V))/(2.0*da);
			double dady = ((ray[2].Position.Y.V) - (ray[4].Position.Y.V))/(2.0*db);
			double dbdx = ((ray[1].Position.Y.V) - (ray[3].Position.Y.V))/(2.0*da);
			double dbdy = ((ray[2].Position.X.V) - (ray[4].Position.X.V))/(2.0*db);
			double J = dadx*dady - dbdx*dbdy;
			
			return ray[0].Flux/Math.Abs(ray[0].Startdirection.Z * J);
		}
		
		/// <summary>
		/// Calculates the differential irradiance (flux per area) X,Y
		/// </summary>
		/// <returns>The differential irradiance.</returns>
		public double CalculateDifferentialIrradiance_XY()
		{
			return ray[0].CalculateIrradiance_XY ();
		}
		
		/// <summary>
		/// Calculates the numerical forward difference irradiance (flux per area) X,Y
		/// </summary>
		/// <returns>The numerical forward difference irradiance.</returns>
		public double CalculateNumericalForwardDifferenceIrradiance_XY()
		{
			double dadx = ((ray[1].Position.X.V) - (ray[0].Position.X.V))/dx;
			double dady = ((ray[2].Position.Y.V) - (ray[0].Position.Y.V))/dy;
			double dbdx = ((ray[1].Position.Y.V) - (ray[0].Position.Y.V))/dx;
			double dbdy = ((ray[2].Position.X.V) - (ray[0].Position.X.V))/dy;
			double J = dadx*dady - dbdx*dbdy;
			
			// No direction factor is needed here because the start parameters are already
			// positions.
			return ray[0].Flux/Math.Abs(J);
		}
		
		/// <summary>
		/// Calculates the numerical central difference irradiance (flux per area) X,Y
		/// </summary>
		/// <returns>The numerical central difference irradiance.</returns>
		public double CalculateNumericalCentralDifferenceIrradiance_XY()
		{
			double dadx = ((ray[1].Position.X.V) - (ray[3].Position.X.V))/(2.0*dx);
			double dady = ((ray[2].Position.Y.V) - (ray[4].Position.Y.V))/(2.0*dy);
			double dbdx = ((ray[1].Position.Y.V) - (ray[3].Position.Y.V))/(2.0*dx);
			double dbdy = ((ray[2].Position.X.V) - (ray[4].Position.X.V))/(2.0*dy);
			double J = dadx*dady - dbdx*dbdy;
			
			return ray[0].Flux/Math.Abs(J);
		}
		
		/// <summary>
		/// Calculates the differential irradiance on a physical obect (flux per area)
		/// </summary>
		/// <returns>The differential irradiance.</returns>
		public double CalculateDifferentialIrradiance_AB(PhysicalObject physobj)
		{
			return ray[0].CalculateIrradiance_AB (physobj,Parametrisation.DirectionCosines);
		}
		
		/// <summary>
		/// Calculates the numerical forward difference irradiance on a physical obect (flux per area)
		/// </summary>
		/// <returns>The numerical forward difference irradiance.</returns>
		public double CalculateNumericalForwardDifferenceIrradiance_AB(PhysicalObject physobj)
		{
			//Inverse transformation
			Ray ray0 = ray[0].TransformInverse (physobj.Entity.Transformation);
			// Each ray is mapped into the object's local frame so that the differences are taken
			// in that surface's own coordinates and not in global ones.
			Ray ray1 = ray[1].TransformInverse (physobj.Entity.Transformation);
			Ray ray2 = ray[2].TransformInverse (physobj.Entity.Transformation);
			
			double dadx = ((ray1.Position.X.V) - (ray0.Position.X.V))/da;
			double dady = ((ray2.Position.Y.V) - (ray0.Position.Y.V))/db;
			double dbdx = ((ray1.Position.Y.V) - (ray0.Position.Y.V))/da;
			double dbdy = ((ray2.Position.X.V) - (ray0.Position.X.V))/db;
			double J = dadx*dady - dbdx*dbdy;
			
			// Flux and start direction come from the untransformed ray 0, as in the global
			// version.
			return ray[0].Flux/Math.Abs(ray[0].Startdirection.Z * J);
		}
		
		/// <summary>
		/// Calculates the numerical central difference irradiance on a physical obect (flux per area)
		/// </summary>
		/// <returns>The numerical central difference irradiance.</returns>
		public double CalculateNumericalCentralDifferenceIrradiance_AB(PhysicalObject physobj)
		{
			//Inverse transformation
			Ray ray1 = ray[1].TransformInverse(physobj.Entity.Transformation);
			// Ray 0 is not transformed here; the central stencil needs only the four neighbours.
			Ray ray2 = ray[2].TransformInverse(physobj.Entity.Transformation);
			Ray ray3 = ray[3].TransformInverse(physobj.Entity.Transformation);
			Ray ray4 = ray[4].TransformInverse(physobj.Entity.Transformation);
			
			double dadx = (ray1.Position.X.V - ray3.Position.X.V) / (2.0 * da);
			double dady = (ray2.Position.Y.V - ray4.Position.Y.V) / (2.0 * db);
			double dbdx = (ray1.Position.Y.V - ray3.Position.Y.V) / (2.0 * da);
			double dbdy = (ray2.Position.X.V - ray4.Position.X.V) / (2.0 * db);
			double J = dadx*dady - dbdx*dbdy;
			
			return ray[0].Flux/Math.Abs(ray[0].Startdirection.Z * J);
		}
		
		/// <summary>
		/// Calculates the differential irradiance on a physical obect (flux per area) X,Y
		/// </summary>
		/// <returns>The differential irradiance.</returns>
		public double CalculateDifferentialIrradiance_XY(PhysicalObject physobj)
		{
			return ray[0].CalculateIrradiance_XY (physobj);
		}
		
		/// <summary>
		/// Calculates the numerical forward difference irradiance (flux per area) X,Y
		/// </summary>
		/// <returns>The numerical forward difference irradiance.</returns>
		public double CalculateNumericalForwardDifferenceIrradiance_XY(PhysicalObject physobj)
		{
			//Inverse transformation
			Ray ray0 = ray[0].TransformInverse(physobj.Entity.Transformation);
			// Same local-frame mapping as the _AB variant, but the steps are dx and dy.
			Ray ray1 = ray[1].TransformInverse(physobj.Entity.Transformation);
			Ray ray2 = ray[2].TransformInverse(physobj.Entity.Transformation);
			
			double dadx = (ray1.Position.X.V - ray0.Position.X.V) / dx;
			double dady = (ray2.Position.Y.V - ray0.Position.Y.V) / dy;
			double dbdx = (ray1.Position.Y.V - ray0.Position.Y.V)/dx;
			double dbdy = (ray2.Position.X.V - ray0.Position.X.V)/dy;
			double J = dadx*dady - dbdx*dbdy;
			
			return ray[0].Flux/Math.Abs(J);
		}
		
		/// <summary>
		/// Calculates the numerical central difference irradiance (flux per area) X,Y
		/// </summary>
		/// <returns>The numerical central difference irradiance.</returns>
		public double CalculateNumericalCentralDifferenceIrradiance_XY(PhysicalObject physobj)
		{
			//Inverse transformation
			Ray ray1 = ray[1].TransformInverse(physobj.Entity.Transformation);
			Ray ray2 = ray[2].TransformInverse(physobj.Entity.Transformation);
			Ray ray3 = ray[3].TransformInverse(physobj.Entity.Transformation);
			Ray ray4 = ray[4].TransformInverse(physobj.Entity.Transformation);
			
			double dadx = ((ray1.Position.X.V) - (ray3.Position.X.V))/(2.0*dx);
			double dady = ((ray2.Position.Y.V) - (ray4.Position.Y.V))/(2.0*dy);
			double dbdx = ((ray1.Position.Y.V) - (ray3.Position.Y.V))/(2.0*dx);
			double dbdy = ((ray2.Position.X.V) - (ray4.Position.X.V))/(2.0*dy);
			double J = dadx*dady - dbdx*dbdy;
			
			return ray[0].Flux/Math.Abs(J);
		}
	}
}
