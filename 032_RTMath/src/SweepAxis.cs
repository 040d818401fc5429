using System;

namespace RTMath { 
	/// <summary>
	/// Static helpers for surfaces made by turning a line segment or a rational quadratic Bezier
	/// profile (u = radius, v = height) around the Z axis.
	/// </summary>
	public class SweepAxis {
		static public void Print( String s ) { Console.WriteLine(s); }
		
		// Ziel: berechne die 4 Koefizienten der Ebenen-Linien-Schnittkurve
		// gesucht: a*r^2 + b*z^2 + c*z + d = 0, mit r^2 = x^2 + y^2
		// aus x = x0 + tau*x1, y = y0 + tau*y1, z = z0 + tau*z1
		static private void CurveEquation( double x0, double x1, double y0, double y1, double z0, double z1,
			                   ref double a, ref double b, ref double c, ref double d ) {
			
				
			double xy_11 = x0*x1 + y0*y1;
			
			a = - z1*z1;
			b = x1*x1 + y1*y1;
			c = 2.0*(xy_11*z1 - b*z0);
			d = -(x0*x0+y0*y0)*a + b*z0*z0 - 2.0*xy_11*z0*z1;
		
		}
		
		// x0, x1, y0, y1, z0, z1 - line "Koefizienten":
		// P = P(tau) = P0 + tau * P1
		// P1 = (x1, 0, z1) (Matrix bezogen auf die Linien-Orientierung)
		// x0, y0, z0 - Linien Anfang
		// u_i, v_i, i=0,1,2 - control-Punkte
		// Quartic Form: nsol - Anzahl Loesungen, sol_t - Kurven-Parameter, sol_phi - Rotations-Winkel, sol_tau - Linien-Parameter
		
		static public void HitRevolvedBezier2( double x0, double x1,     double y0, double y1,     double z0, double z1, 
 	    		                               double u0, double v0,     double u1, double v1,     double u2, double v2, 
                                               double w, 
				                               ref int nsol, ref double[] sol_t,  ref double[] sol_phi,   ref double[] sol_tau ) {
			
		
			double a=0.0, b=0.0, c=0.0, d=0.0;
			double zz, tau, angle, tau0, tau1, tau2, phi0, phi1, phi2, phi, dphi, const_phi;
			double tau0n, tau1n, tau2n, tau3n, tau4n;
			double[] sol = new double[4];
			double[] wret = new double[4];
			int nroot = 0;
			int[] multi;
														
			// A ray with almost no Z component cannot be divided by z1, so the profile height is
			// solved directly as a quadratic Bezier root instead of the quartic.
			if( Math.Abs( z1 ) < 1.0e-10 ) {
				// line parallel to Z-axis !
				LineBezier2.BezierRoot2( v0, v1, v2, w, z0, ref nroot, ref sol );
				} 
			else { 
				// Squaring removes the rotation angle: the curve a*r^2 + b*z^2 + c*z + d = 0 is
				// what every point of the ray satisfies when swept around Z.
				CurveEquation( x0, x1, y0, y1, z0, z1, ref a, ref b, ref c, ref d );
				
				// Power-basis coefficients of the numerator for u; t^2, t, constant order, so tau2
				// is the value at t = 0.
				tau0 = u0 - 2.0*u1*w + u2;
				tau1 = 2.0*(u1*w - u0);
				tau2 = u0;

				phi0 = v0 - 2.0*v1*w + v2;
				phi1 = 2.0*(v1*w - v0);
				phi2 = v0;
			
				// Weight denominator 1 + 2(w-1)t(1-t), split as phi*t - phi*t^2 + 1; for w = 1 it
				// is the constant 1.
				phi = 2.0*(1.0-w);
				dphi = -phi;
				const_phi = 1.0;
			
				// Substituting the rational curve into the ray curve and clearing the squared
				// denominator gives a quartic in t, highest power first.
				tau0n = a*tau0*tau0 + phi0*phi0*b + phi0*phi*c + phi*phi*d;
				tau1n = 2.0*a*tau0*tau1 + 2.0*phi0*b*phi1 + phi0*dphi*c + phi*phi1*c + 2.0*phi*dphi*d;
				tau2n = 2.0*a*tau0*tau2 + a*tau1*tau1 + 2.0*phi0*b*phi2 + phi0*const_phi*c + phi*phi2*c + 2.0*phi*const_phi*d + b*phi1*phi1 + phi1*dphi*c + dphi*dphi*d;
				tau3n = 2.0*a*tau1*tau2 + 2.0*b*phi1*phi2 + phi1*const_phi*c + dphi*phi2*c + 2.0*dphi*const_phi*d;
				tau4n = a*tau2*tau2 + b*phi2*phi2 + phi2*const_phi*c + const_phi*const_phi*d;
			
				multi = new int[4];
				PolynomialSolver.SolveQuartic_Sturm( tau0n, tau1n, tau2n, tau3n, tau4n,
                                                     ref nroot, ref sol, ref multi  );
			
			
				}
				
			nsol = 0;
			
			for( int i=0; i<nroot; i++ ) {
			
			   double t = sol[i];
			   zz=0.0; tau=0.0; angle=0.0;
			   
			   // Roots outside [0,1] lie beyond the profile ends; the 1e-10 margin keeps hits
			   // exactly at an end point.
			   if( ( t < -1.0e-10 ) || ( t > (1.0+1.0e-10) ) ) continue;
				
			   if( Math.Abs( z1 ) < 1.0e-10 ) {
						
				   
   				   // line parallel to Z-axis !
				   zz = LineBezier2.BezierCurve2_Component( u0, u1, u2, w, t );
				   
				   int snsol2 = 0;
				   int[] multip = new int[2];
				   double[] snsol = new double[2];

				   // With z fixed by the profile, the ray radius must equal that height value,
				   // giving a quadratic in tau; no root means no hit.
				   PolynomialSolver.SolveQuadratic( x1*x1 + y1*y1, 2.0*(x0*x1 + y0*y1), x0*x0+y0*y0-zz*zz, ref snsol2, ref snsol, ref multip, false );

				   for( int k=0; k<snsol2; k++ ) {
						 tau = snsol[k];
						 // Only hits strictly ahead of the ray start are kept; tau = 0 is dropped
						 // to avoid re-hitting the surface just left.
						 if( tau <= 0.0) continue;
						 angle = Math.Atan2( y0 + tau*y1, x0 + tau*x1 );
						 sol_t[nsol] = t;
						 sol_tau[nsol] = tau;
						 sol_phi[nsol] = angle;
						 nsol += 1;

					}
						
				} else {				
					
					LineBezier2.BezierCurve2( u0, u1, u2, v0, v1, v2, w, t, ref zz, ref tau );
						
					// Converts the profile height back to the ray parameter, which needs z1
					// nonzero as ensured above.
					tau = (tau-z0)/z1;
					if( tau <= 0.0) continue;
					
					// Atan2 returns the rotation angle in (-pi, pi].
					angle = Math.Atan2( y0 + tau*y1, x0 + tau*x1 );
						
					sol_t[nsol] = t;
					sol_tau[nsol] =tau;
					sol_phi[nsol] = angle;
					nsol++;
						
				}
				
			}
		}
		
		

		/// <summary>
		/// Surface point for profile parameter t turned by phi around Z.
		/// </summary>
		static public void PointOnRevolvedBezier2( double u0, double v0,
		                                 double u1, double v1,
				                         double u2, double v2, double w, 
		                                 double t, double phi,
				                         ref double x, ref double y, ref double z ) {
			
											
			double r=0.0;

			LineBezier2.BezierCurve2( u0, u1, u2, v0, v1, v2, w, t, ref r, ref z );

												
			x = r*Math.Cos( phi );
			y = r*Math.Sin( phi );
		}
		
        static public void NormalRevolvedBezier2( double u0, double v0,
		                                 double u1, double v1,
				                         double u2, double v2, double w, 
		                                 double t, double phi,
				                         ref double nx, ref double ny, ref double nz ) {
			
			
			double d=0.0, dz=0.0, r=0.0, z=0.0;

			LineBezier2.BezierCurve2_Deriv( u0, v0, u1, v1, u2, v2, w, t, ref r, ref z, ref d, ref dz );
			
			// The profile tangent (d, dz) turned by 90 degrees gives the normal in the radial
			// plane; it is not normalised.
			nz = d;
			nx = -dz*Math.Cos( phi );
			ny = -dz*Math.Sin( phi );											
			
		}
		
		static public void NormalRevolvedBezier2( double u0, double v0,
		                                 double u1, double v1,
				                         double u2, double v2, double w, 
		                                 Difvar t, Difvar phi,
				                         ref Difvar nx, ref Difvar ny, ref Difvar nz ) {
			// Same as the double version, carrying derivatives through Difvar.
			Difvar d = new Difvar( 0.0, false ), dz = new Difvar( 0.0, false ), r = new Difvar( 0.0, false ), z = new Difvar( 0.0, false );

			LineBezier2.BezierCurve2_Deriv( u0, v0, u1, v1, u2, v2, w, t, ref r, ref z, ref d, ref dz );
			
			nz = d;
			nx = -dz*Difvar.Cos( phi );
			ny = -dz*Difvar.Sin( phi );											
			
		}
		
		// Bestimmung der lokalen Ableitung nach t und nach phi, im Punkt
        // BezierCurve(t)
		
		static public void LocalDerivativeBezier2( double u0, double v0,
		                                 double u1, double v1,
				                         double u2, double v2, double w, 
		                                 double t, double phi,
		                                 ref Vector grad_t, ref Vector grad_phi ) {
		
		    double gr=0.0, gz=0.0, r=0.0, z=0.0;

			LineBezier2.BezierCurve2Gradient( u0, u1, u2, v0, v1, v2, w, t, ref gr, ref gz );

			// Turning the profile derivative by phi gives the surface tangent along t.
			grad_t.X = Math.Cos( phi )*gr;
			grad_t.Y = Math.Sin( phi )*gr;
			grad_t.Z = gz;
			
			LineBezier2.BezierCurve2( u0, u1, u2, v0, v1, v2, w, t, ref r, ref z );
			
			// Tangent along phi has length r, so it vanishes on the axis.
			grad_phi.X = -Math.Sin( phi )*r;
			grad_phi.Y = Math.Cos( phi )*r;
			grad_phi.Z = 0.0;
			
		}

		// Line Equations
		// Line (0 < t < 1)
		// P = P0 + (u1-u0)*t + (v1-v0)*t
		// P = ( (u1-u0)*x - (v1-v0)*y )*t + u0*x + v0*y
		
		static public void PointOnRevolvedLine( double u0, double v0,
		                             double u1, double v1,
				                     double t,  double phi,
				                     ref double x, ref double y, ref double z ) {
				                     				
			
			// Linear interpolation: t = 0 gives (u0,v0), t = 1 gives (u1,v1).
			double u=0.0, c=0.0, s=0.0;
			
			
			c = 1.0 - t;
			s = t;

			u = u0*c + u1*s;
			z = v0*c + v1*s;
						
			x = u*Math.Cos( phi );
			y = u*Math.Sin( phi );
			
		}

		static public void NormalRevolvedLine( double u0, double v0,	double u1, double v1, double t, double phi, ref double nx, ref double ny, ref double nz ) {
		
			double sin_phi=0.0;
					
			// Normal is the segment direction turned by 90 degrees, independent of t; for
			// u0=0,v0=0,u1=1,v1=1 at phi=0 it is (-1,0,1).
			sin_phi = v1 - v0;			/* Sinus Stueck */
			nz = u1 - u0;				/* Kosinus Stueck */

			
			nx = -sin_phi*Math.Cos( phi );
			ny = -sin_phi*Math.Sin( phi );	
			
		}

		static public void NormalRevolvedLine( double u0, double v0, double u1, double v1, Difvar t, Difvar phi, ref Difvar nx, ref Difvar ny, ref Difvar nz ) {
		
			double sin_phi=0.0;
					
			sin_phi = v1 - v0;			/* Sinus Stueck */
			nz = (Difvar)( u1 - u0 );	/* Kosinus Stueck */

			
			nx = -sin_phi*Difvar.Cos( phi );
			ny = -sin_phi*Difvar.Sin( phi );	
			
		}
				
		
		// Bestimmung der lokalen Ableitung nach t und nach phi, im Punkt
        // BezierCurve(t)
		
		static public void LocalDerivativeLine( double u0, double v0,
		                              double u1, double v1,
				                      double t, double phi,
		                              ref Vector grad_t, ref Vector grad_phi ) {
		
		    double gr=0.0, gz=0.0, r=0.0, z=0.0;

			LineBezier2.LineGradient( u0, u1, v0, v1, t, ref gr, ref gz );

			grad_t.X = Math.Cos( phi )*gr;
			grad_t.Y = Math.Sin( phi )*gr;
			grad_t.Z = gz;
			
			LineBezier2.Line( u0, u1, v0, v1, t, ref r, ref z );
			
			grad_phi.X = -Math.Sin( phi )*r;
			grad_phi.Y = Math.Cos( phi )*r;
			grad_phi.Z = 0.0;
			
		}

		
		
		// x0, x1, y0, y1, z0, z1 - line "Koefizienten":
		// P = P(tau) = P0 + tau * P1
		// P1 = (x1, 0, z1) (Matrix bezogen auf die Linien-Orientierung)
		// x0, y0, z0 - Linien Anfang
		// u_0, v_0, u_1, v_1 - Start und Ende des Geraden-Stuecks
		// nsol - Anzahl Loesungen, sol_t - Kurven-Parameter, sol_phi - Rotations-Winkel, sol_tau - Linien-Parameter
		// a*tau^2 + b*tau + c = 0
		// k = (u1-u0)/(v1-v0), m = (v1*u0-v0*u1)/(v1-v0)
		// a = k^2*z1^2 - x1^2 - y1^2
		// b = 2*(k^2*z0*z1 + k*m*z1 - x0*x1 - y0*y1)
		// c = k^2*z0^2 + 2*k*m*z0 + m^2 - x0*x0 - y0*y0
		
		
		static public void HitRevolvedLine( double x0, double x1,  double y0, double y1,  double z0, double z1, 
                                      double u0, double v0,  double u1, double v1, 
			  			              ref int nsol, ref double[] sol_t,  
                                      ref double[] sol_phi, ref double[] sol_tau ) {
			
		
			double a, b, c;
			int[] multi = new int[2];
			double tau = 0.0;
			double[] xtau = new double[2];
			int ntau = 0;
			double q = 0.0, xr = 0.0, yr = 0.0, ztau = 0.0, k, m;
			
												
			// A flat segment (constant height) is a ring in one plane, so the ray is intersected
			// with the plane z = v0 instead of the cone.
			if( Math.Abs( v1-v0 ) < 1.0e-10 ) {
				if( Math.Abs( z1 ) < 1.0e-10 ) {
				// parallel zur Z-Achse !!
					nsol = 0;
					} else {
					
					tau = ( v0 - z0 )/z1;
					xr = x0 + tau*x1;
					yr = y0 + tau*y1;
					// Radius of the plane hit mapped to the segment parameter, e.g. radius 1.5
					// with u0=1, u1=2 gives q = 0.5.
					q = ( Math.Sqrt( xr*xr + yr*yr ) - u0 )/(u1-u0);
					
					if( q >= 0.0 && q <= 1.0 && tau > 0.0 ) {
						nsol = 1;
						sol_t[0] = q;
						sol_phi[0] = Math.Atan2( yr, xr );
						sol_tau[0] = tau;
						} else {
						nsol = 0;
						}
					}
				
				} else {
				
				// Radius as linear function of height, r = k*z + m; squaring and equating to
				// x^2+y^2 gives the quadratic.
				k = ( u1-u0 )/( v1-v0 );
				m = ( v1*u0 - v0*u1 )/(v1-v0);
				
				a = k*k*z1*z1 - x1*x1 - y1*y1;
				b = 2.0*( k*k*z0*z1 + k*m*z1 - x0*x1 - y0*y1 );
				c = k*k*z0*z0 + 2.0*k*m*z0 + m*m - x0*x0 - y0*y0;
				
				PolynomialSolver.SolveQuadratic( a, b, c, ref ntau, ref xtau, ref multi, true );
			
				nsol = 0;
				for( int i=0; i<ntau; i++ ) {
				  tau = xtau[i];
				  xr = x0 + tau*x1;
				  yr = y0 + tau*y1;
				  ztau = z0 + tau*z1;
				  // A root counts only when its height falls on the segment; unlike the flat case,
				  // tau is not required positive here.
				  q = ( ztau - v0 )/(v1-v0);
				  if( q >= 0.0 && q <= 1.0 ) {
				     sol_t[nsol] = q;
				     sol_phi[nsol] = Math.Atan2( yr, xr );
				     sol_tau[nsol] = tau;
				     nsol++;
				     }
				  }
				  
				}			  
			
		}

		
		
		// x0, x1, y0, y1, z0, z1 - line "Koefizienten":
		// P = P(tau) = P0 + tau * P1
		// P1 = (x1, 0, z1) (Matrix bezogen auf die Linien-Orientierung)
		// x0, y0, z0 - Linien Anfang
		// u_0, v_0, u_1, v_1 - Start und Ende des Geraden-Stuecks
		// nsol - Anzahl Loesungen, sol_t - Kurven-Parameter, sol_phi - Rotations-Winkel, sol_tau - Linien-Parameter
		// a*tau^2 + b*tau + c = 0
		// k = (u1-u0)/(v1-v0), m = (v1*u0-v0*u1)/(v1-v0)
		// a = k^2*z1^2 - x1^2 - y1^2
		// b = 2*(k^2*z0*z1 + k*m*z1 - x0*x1 - y0*y1)
		// c = k^2*z0^2 + 2*k*m*z0 + m^2 - x0*x0 - y0*y0
		
		
		static public void HitRevolvedLine( Difvar x0, Difvar x1,  Difvar y0, Difvar y1,  Difvar z0, Difvar z1, 
                                      Difvar u0, Difvar v0,  Difvar u1, Difvar v1, 
			  						  ref int nsol, ref Difvar[] sol_t,  
                                      ref Difvar[] sol_phi, ref Difvar[] sol_tau ) {
			
		
			Difvar a, b, c;
			int[] multi = new int[2];
			Difvar tau = new Difvar( 0.0, false );
			Difvar[] xtau = new Difvar[2];
			int ntau = 0;
			Difvar q, xr, yr, ztau, k, m;
			
												
			// Difvar copy of the double version, so the hit parameters carry derivatives.
			if( Difvar.Abs( v1-v0 ) < 1.0e-10 ) {
				if( Difvar.Abs( z1 ) < 1.0e-10 ) {
				// parallel zur Z-Achse !!
					nsol = 0;
					} else {
					
					tau = ( v0 - z0 )/z1;
					xr = x0 + tau*x1;
					yr = y0 + tau*y1;
					q = ( Difvar.Sqrt( xr*xr + yr*yr ) - u0 )/(u1-u0);
					
					if( q >= 0.0 && q <= 1.0 && tau > 0.0 ) {
						nsol = 1;
						sol_t[0] = q;
						sol_phi[0] = Difvar.Atan2( yr, xr );
						sol_tau[0] = tau;
						} else {
						nsol = 0;
						}
					}
				
				} else {
				
				k = ( u1-u0 )/( v1-v0 );
				m = ( v1*u0 - v0*u1 )/(v1-v0);
				
				a = k*k*z1*z1 - x1*x1 - y1*y1;
				b = 2.0*( k*k*z0*z1 + k*m*z1 - x0*x1 - y0*y1 );
				c = k*k*z0*z0 + 2.0*k*m*z0 + m*m - x0*x0 - y0*y0;
				
				PolynomialSolver.SolveQuadratic( a, b, c, ref ntau, ref xtau, ref multi, true );
			
				nsol = 0;
				for( int i=0; i<ntau; i++ ) {
				  tau = xtau[i];
				  xr = x0 + tau*x1;
				  yr = y0 + tau*y1;
				  ztau = z0 + tau*z1;
				  q = ( ztau - v0 )/(v1-v0);
				  if( q >= 0.0 && q <= 1.0 ) {
				     sol_t[nsol] = q;
				     sol_phi[nsol] = Difvar.Atan2( yr, xr );
				     sol_tau[nsol] = tau;
				     nsol++;
				     }
				  }
				  
				}			  
			
		}


		
		/// <summary>
		/// Static and shared across all callers.
		/// </summary>
		public static double tval = 0.0;

	}
}
