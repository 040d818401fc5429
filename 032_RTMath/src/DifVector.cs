using System;
using System.Linq;

namespace RTMath
{
	/// <summary>
	/// Description of DifVector.
	/// </summary>
	public class DifVector
	{
		/// <summary>
		/// Components are shared references, not copies. Copies made by the copy constructor, Get_S
		/// or Set point at the same Difvar objects as the source.
		/// </summary>
		protected Difvar x,y,z;
		public Difvar X{get{return x;} set{x = value;}}
		public Difvar Y{get{return y;} set{y = value;}}
		public Difvar Z{get{return z;} set{z = value;}}
		
		public Difvar[] S
		{
			get
			{
				
				return Get_S();
			}
		}
		
		/// <summary>
		/// Returns a new array on each call, but its elements are the same Difvar instances this
		/// vector holds.
		/// </summary>
		public Difvar[] Get_S()
		{
			Difvar[] res = new Difvar[3];
			res[0] = x;
			res[1] = y;
			res[2] = z;
			return res;
		}
		/// <summary>
		/// Builds a DifVector passing doubles
		/// </summary>
		/// <param name="_x1"></param>
		/// <param name="_x2"></param>
		/// <param name="_x3"></param>
		public DifVector(double _x1, double _x2, double _x3)
		{
			this.x = _x1;
			this.y = _x2;
			this.z = _x3;
		}
		
		public DifVector():this(0.0, 0.0, 0.0)
		{
			
		}
		/// <summary>
		/// Constructor passing a double array.
		/// </summary>
		/// <param name="double_array"></param>
		public DifVector(double[] double_array)
		{
			// Longer arrays are accepted and only the first three entries are used.
			if(double_array.Length<3)
				throw new Exception("Array Dimension does not fit DifVector");
			this.x = double_array[0];
			this.y = double_array[1];
			this.z = double_array[2];
		}
		/// <summary>
		/// Copy from Vector
		/// </summary>
		/// <param name="vec"></param>
		public DifVector(Vector vec)
		{
			this.x = vec.X;
			this.y = vec.Y;
			this.z = vec.Z;
		}
		/// <summary>
		/// Constructor passing differentiable variables
		/// </summary>
		/// <param name="_x1"></param>
		/// <param name="_x2"></param>
		/// <param name="_x3"></param>
		public DifVector(Difvar _x1, Difvar _x2, Difvar _x3)
		{
			this.x = _x1;
			this.y = _x2;
			this.z = _x3;
		}
		public DifVector(Difvar[] difvar_array)
		{
			if(difvar_array.Length<3)
				throw new Exception("Array Dimension does not fit DifVector");
			this.x = difvar_array[0];
			this.y = difvar_array[1];
			this.z = difvar_array[2];
			
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="df_vec"></param>
		public DifVector(DifVector df_vec)
		{
			this.x = df_vec.X;
			this.y = df_vec.Y;
			this.z = df_vec.Z;
		}
		
		public void Set(Difvar _x, Difvar _y, Difvar _z)
		{this.x=_x;this.y=_y;this.z=_z;}
		
		public void Set(DifVector v)
		{Set(v.x,v.y,v.z);}
		
		/// <summary>
		/// Converts from DifVector to Vector
		/// </summary>
		public Vector Vector
		{
		    get { return new Vector(X.V,Y.V,Z.V); }
		    set 
		    { 
		    	// Writes into the existing Difvar objects, so any vector sharing them sees the new
		    	// values. Derivatives are left as they were.
		    	X.V = value.X;
		    	Y.V = value.Y;
		    	Z.V = value.Z;
		    }
		}
		
		
		/// <summary>
		/// Returns the length of the vector.
		/// </summary>
		public Difvar Length
		{   get
			{
				// A zero sum of squares is returned as it is, because Difvar.Sqrt would turn a
				// zero root into 1E-16.
				Difvar xsqr = X*X+Y*Y+Z*Z;
				if (xsqr>0) return Difvar.Sqrt(X*X+Y*Y+Z*Z); else return xsqr;}
			set {Difvar xsqr = Difvar.Sqrt(X*X+Y*Y+Z*Z);
				X *=value/xsqr; Y *=value/xsqr; Z *=value/xsqr;}
		}
		
		/// <summary>
		/// Returns a unit vector (length=1) in the same direction as this one.
		/// </summary>
		public DifVector Unit
		{
		    get
			{
				Difvar vec_norm = Length;
				// A zero vector has no direction, so a copy of it is returned unchanged.
				if (vec_norm>0) return new DifVector(X/vec_norm,Y/vec_norm,Z/vec_norm); else return new DifVector(this);
			}
		    set 
		    {
		    	Difvar vec_norm = value.Length;
				X = value.X/vec_norm;
				Y = value.Y/vec_norm;
				Z = value.Z/vec_norm;
			}
		}
		
		public double Jacobian_XY
		{
			//Differential variables must contain X and Y differential variables
			get
			{
				// Determinant of the 2x2 derivative matrix of X and Y with respect to the two
				// seeded variables. It is only defined when exactly two variables are registered
				// and is 0.0 otherwise.
				if (Difvar.Nv==2) return X.Dv[0]*Y.Dv[1]-X.Dv[1]*Y.Dv[0];
				else return 0.0;
			}
		}
		
		//unary operators
		/// <summary>
		/// Conversion from DifVector to Vector
		/// </summary>
		public static explicit operator Vector(DifVector v)
		{
			return new Vector(v.X.V,v.Y.V,v.Z.V);
		}
		/// <summary>
		/// Conversion from Vector to DifVector
		/// </summary>
		public static explicit operator DifVector(Vector v)
		{
			return new DifVector(v);
		}
		/// <summary>
		/// Operator +, used for unary sign (+u)
		/// </summary>
		public static DifVector operator +(DifVector a)
		{
			return new DifVector(a.X, a.Y, a.Z);
		}
		/// <summary>
		/// Operator -, used for unary sign (-u)
		/// </summary>
		public static DifVector operator -(DifVector a)
		{
			return new DifVector(-a.X, -a.Y, -a.Z);
		}
		/// <summary>
		/// Adds two Difvectors
		/// </summary>
		public static DifVector operator +(DifVector a, DifVector b)
		{
			return new DifVector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}
		/// <summary>
		/// Subtracts two DifVectors
		/// </summary>
		public static DifVector operator -(DifVector a, DifVector b)
		{
			return new DifVector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}
		/// <summary>
		/// Multiplies DifVector by double
		/// </summary>
		public static DifVector operator *(DifVector a, double b)
		{
			return new DifVector(a.X*b, a.Y*b, a.Z*b);
		}
		/// <summary>
		/// Multiplies double by DifVector
		/// </summary>
		public static DifVector operator *(double a, DifVector b)
		{
			return new DifVector(a*b.X, a*b.Y, a*b.Z);
		}
		/// <summary>
		/// Multiplies DifVector by Difvar
		/// </summary>
		public static DifVector operator *(DifVector a, Difvar b)
		{
			return new DifVector(a.X*b, a.Y*b, a.Z*b);
		}
		/// <summary>
		/// Multiplies Difvar by DifVector
		/// </summary>
		public static DifVector operator *(Difvar a, DifVector b)
		{
			return new DifVector(a*b.X, a*b.Y, a*b.Z);
		}
		/// <summary>
		/// Element-wise product of two DifVectors
		/// </summary>
		public static DifVector operator *(DifVector a, DifVector b)
		{
			return new DifVector(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
		}
		
		/// <summary>
		/// Difvector divided by a double
		/// </summary>
		public static DifVector operator /(DifVector a, double b)
		{
			return new DifVector(a.X / b, a.Y / b, a.Z / b);
		}
		/// <summary>
		/// double divided by a Difvector
		/// </summary>
		public static DifVector operator /(double a, DifVector b)
		{
			return new DifVector(a/b.X, a/b.Y, a/b.Z);
		}
		/// <summary>
		/// Difvector divided by Difvar
		/// </summary>
		public static DifVector operator /(DifVector a, Difvar b)
		{
			return new DifVector(a.X / b, a.Y / b, a.Z / b);
		}
		/// <summary>
		/// Difvar divided by DifVector
		/// </summary>
		public static DifVector operator /(Difvar a, DifVector b)
		{
			return new DifVector(a/b.X, a/b.Y, a/b.Z);
		}
		/// <summary>
		/// DifVector divided by DifVector
		/// </summary>
		public static DifVector operator /(DifVector a, DifVector b)
		{
			return new DifVector(a.X / b.X, a.Y / b.Y, a.Z / b.Z);
		}
		
		
		/// <summary>
		/// Performs the dot product between a DifVector and another one.
		/// </summary>
		public static Difvar Dot(DifVector a, DifVector b)
		{
		    return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
		}
		/// <summary>
		/// Performs the cross product between a DifVector and another one.
		/// </summary>
		public static DifVector Cross(DifVector a, DifVector b)
		{
			return new DifVector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}
		
		/// <summary>
		/// Now some more advanced functions that are useful for ray tracing.
		/// </summary>
		public Difvar DistanceTo(DifVector a)
		{   // distance between this point and a.
	  		// The difference is a new vector, so neither point is modified.
	  		return (this - a).Length;
		}
		
		/// <summary>
		/// Like DecomposeParallel, but returns the perpendicular component rather that the parallel
		/// one. Also return the parallel and perpendicular components of the direction.
		/// </summary>
		public static Difvar DecomposePerpPar(DifVector direction, DifVector normal, ref DifVector npar, ref DifVector nperp)
		{
			
			// npar is the projection onto normal only when normal has unit length. For example,
			// direction (0.6,0,0.8) and normal (0,0,1) give npar (0,0,0.8), nperp (0.6,0,0) and a
			// return value of 0.6.
			Difvar npar_len = Dot(normal, direction);
			npar = normal * npar_len;
			nperp = direction - npar;
			return nperp.Length;
		}
		
		/// <summary>
		/// Uses vectorial parametrisation to set the direction of a vector
		/// from cosines and sines of the angles Theta and Phi.
		/// </summary>
		/// <remarks>
		/// Useful when considering the change in direction due to a tilt machined surface. It makes much cleaner code
		/// </remarks>
		public static DifVector SetVectorDirection(double cth, double sth, double cph, double sph, Parametrisation parametrisation)
		{

			Difvar vecdirx = new Difvar(0), vecdiry = new Difvar(0), vecdirz = new Difvar(0);

			// Seeding depends on the global variable count. With Nv 0, two flagged Difvars are
			// created and registered as variables 0 and 1. With Nv 2, the same slots are seeded
			// without registering again. Any other count leaves all derivatives at zero.
			switch (parametrisation)
			{
				case Parametrisation.StereographicCoordinates:
				Difvar a = new Difvar(0.0),b = new Difvar(0.0);
				if(Difvar.Nv==0)
				{a = new Difvar((2.0 * cph * sth) / (1.0 + cth), true);//dx[[phi]]
				 b = new Difvar((2.0 * sph * sth) / (1.0 + cth), true);}//dx[θ]
				else if(Difvar.Nv==2){ a.V = (2.0*cph*sth)/(1.0 + cth); a.Dv[0] = 1.0; b.V = (2.0*sph*sth)/(1.0 + cth); b.Dv[1] = 1.0;}
				
				// Inverse stereographic projection onto the unit sphere. At theta 0 (sth 0, cth
				// 1), a = b = 0, e = 0 and d = 1, which gives (0,0,1).
				Difvar e=a*a+b*b;
				Difvar d=1.0+0.25*(e);
				vecdirx = a / d;
				vecdiry = b / d;
				vecdirz = (1.0 - 0.25 * e) / d;
				break;
				
				case Parametrisation.PolarCoordinates:
				Difvar th = new Difvar(0),ph = new Difvar(0);
				// Only sth is used for theta, so cth's sign is ignored and theta stays in [-pi/2,
				// pi/2].
				if(Difvar.Nv ==0){ th = new Difvar(Math.Asin(sth), true);
				ph = new Difvar(Math.Atan2(sph, cph), true);}
				else if(Difvar.Nv==2){ th.V = Math.Asin(sth);th.Dv[0] = 1.0; ph.V = Math.Atan2(sph, cph);ph.Dv[1] = 1.0;}
				Difvar costh = Difvar.Cos(th);
				Difvar sinth = Difvar.Sin(th);
				Difvar cosph = Difvar.Cos(ph);
				Difvar sinph = Difvar.Sin(ph);
				vecdirx = cosph*sinth;
				vecdiry = sinph*sinth;
				vecdirz = costh;
				
				break;
				case Parametrisation.DirectionCosines:
				default:
				if(Difvar.Nv==0){ vecdirx = new Difvar(cph*sth, true); //dx[phi]
				vecdiry = new Difvar(sph*sth, true);} //dx[θ]
				else if(Difvar.Nv==2){ vecdirx.V = cph*sth; vecdirx.Dv[0] = 1.0; vecdiry.V = sph*sth; vecdiry.Dv[1] = 1.0;}
				// z is taken as the non-negative root. For example, sth 0.6, cph 1 and sph 0 give
				// (0.6, 0, 0.8).
				vecdirz = Difvar.Sqrt(1.0 - (vecdirx * vecdirx + vecdiry * vecdiry));
				break;
			}
			return new DifVector(vecdirx, vecdiry, vecdirz);
		}
		
		public override string ToString()
		{
			// No separator is inserted between components. Each Difvar string starts with a
			// newline, so each component prints on its own line.
			return String.Format("[{0}{1}{2}]",this.x.ToString(),this.y.ToString(),this.z.ToString());
		}
		
		
		/// <summary>
		/// Treats V1..V3 as the columns of the linear part and adds V4 as a translation. This is an
		/// affine transform of a point.
		/// </summary>
		public static DifVector operator *(Matrix a, DifVector vec) {
            return new DifVector( 
                a.V1.X * vec.X + a.V2.X * vec.Y + a.V3.X * vec.Z + a.V4.X ,   
                a.V1.Y * vec.X + a.V2.Y * vec.Y + a.V3.Y * vec.Z + a.V4.Y ,   
                a.V1.Z * vec.X + a.V2.Z * vec.Y + a.V3.Z * vec.Z + a.V4.Z );
        }
        /// <summary>
        /// Uses V1..V3 as rows and applies no translation, so this is the transposed linear part
        /// only.
        /// </summary>
        public static DifVector operator *(DifVector vec_T, Matrix b) {
            return new DifVector(
                b.V1.X*vec_T.X + b.V1.Y * vec_T.Y + b.V1.Z * vec_T.Z  , 
                b.V2.X*vec_T.X + b.V2.Y * vec_T.Y + b.V2.Z * vec_T.Z  , 
                b.V3.X*vec_T.X + b.V3.Y * vec_T.Y + b.V3.Z * vec_T.Z  );
        }
	
	}
}
