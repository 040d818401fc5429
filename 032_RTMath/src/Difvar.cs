/*
 * Implements forward-mode automatic differentiation: each Difvar carries a value and an array of
 * partial derivatives with respect to up to three independent variables. A static counter shared
 * by all instances decides how many derivative slots are live. Constructing with flag=true claims
 * the next slot by seeding it with 1, so the order in which independent variables are created
 * fixes their slot index. Arithmetic operators and the elementary functions propagate derivatives
 * through the sum, product, quotient and chain rules, looping only over the live slots, while
 * comparison and equality look at the value alone. Call reset before building a fresh set of
 * independent variables.
 */
using System;

namespace RTMath
{
	/// <summary>
	/// Description of Difvar.
	/// </summary>
	public class Difvar
	{
		//maximum number of differentiable variables
		private const int MAXVAR = 3;
		
		private double v;     //value
		public double V{get{ return v;} set{ v = value;}}    
		
		/// <summary>
		/// Always sized MAXVAR; the operators write only the first nv entries, so the remaining
		/// entries of their results stay zero.
		/// </summary>
		private double[] dv;  //derivative values - dv[0] = dvalue / dvar1, dv[1] = dvalue / dvar2, ... dv[MAXVAR-1] = dvalue / dvarN
		public double[] Dv{get{ return dv;} set{ dv = value;}}    
		/// <summary>
		/// Number of variables for differentiation - Matlab counterpart - nvar
		/// </summary>
		private static int nv = 0;
		/// <summary>
		/// Exposed as a double, so callers compare it against integer literals such as 2.
		/// </summary>
		public static double Nv{get{return (double)nv;}}
		public static Difvar Pi{get{return new Difvar(Math.PI);}}
		/// <summary>
		/// Constructor with value and set that it is a differentiational variable
		/// </summary>
		/// <param name="x"></param>
		/// <param name="flag"></param>
		public Difvar(double x=0, bool flag=false)
		{
			v = x;
			dv = new double[MAXVAR];
			
			for(int k=0; k<MAXVAR; k++)
			{
				dv[k] = default(double);
			}
			if(flag){
				// Seeds this variable as the next independent one. A fourth flagged construction
				// without reset finds nv equal to MAXVAR, and the index throws
				// IndexOutOfRangeException.
				dv[nv] = 1.0;
				nv++;
			}
			
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="x"></param>
		public Difvar(Difvar x)
		{
			v = x.v;
			// Copies all MAXVAR slots, not only the live ones, into a new array, so later changes
			// to either variable do not affect the other.
			dv = new double[MAXVAR];
			
			for(int k=0; k<MAXVAR; k++)
			{
				dv[k] = x.dv[k];
			}
		}
		
		/// <summary>
		/// Use this to reset the static Difvar every time.
		/// </summary>
		public static void reset(){
			nv = 0;
		}
		public override string ToString()
		{
			
			string st = "\nValue = " + v + " ";
			// Only live derivative slots are printed.
			for(int k=0; k<nv; k++ )
			{
				st += "dv[" + k + "] = " + dv[k] + " ";
			}
			return st;
		}
		public override bool Equals(object obj)
		{
			if ( obj == null) return false;
			if ( GetType() != obj.GetType()) return false;
			Difvar otherDif = (Difvar)obj;
			// Derivatives are ignored, matching GetHashCode, so two variables with equal values
			// but different sensitivities compare equal.
			return v.Equals(otherDif.v);
		}
		public override int GetHashCode()
		{
			return v.GetHashCode();
		}
		
		//Operators overload
		public static implicit operator Difvar(double value)
      	{
          // A double becomes a constant with zero derivatives, which lets doubles be assigned
          // wherever a Difvar is expected, as the DifVector constructors do.
          return new Difvar(value);
      	}
		
		/// <summary>
		/// Unary Plus
		/// </summary>
		/// <param name="a"></param>
		/// <returns></returns>
		public static Difvar operator +(Difvar a)
		{
			// Returns a new object rather than a, so callers can modify the result without
			// touching the operand.
			Difvar c=new Difvar();
			
			c.v=a.v;
			for (int k=0;k<nv;k++) c.dv[k]=a.dv[k];
			
			return (c);
			
		}
		
		/// <summary>
		/// Binary Plus
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static Difvar operator +(Difvar a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v+b.v;
			for (int k=0;k<nv;k++) c.dv[k]=a.dv[k]+b.dv[k];
			
			return (c);
			
		}
		
		public static Difvar operator +(double a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a+b.v;
			for (int k=0;k<nv;k++) c.dv[k]=b.dv[k];
			
			return (c);
			
		}
		
		public static Difvar operator +(Difvar a, double b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v+b;
			for (int k=0;k<nv;k++) c.dv[k]=a.dv[k];
			
			return (c);
			
		}
		
		public static Difvar operator -(Difvar a)
		{
			Difvar c=new Difvar();
			
			c.v=-a.v;
			for (int k=0;k<nv;k++) c.dv[k]=-a.dv[k];
			
			return (c);
			
		}

		
		public static Difvar operator -(Difvar a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v-b.v;
			for (int k=0;k<nv;k++) c.dv[k]=a.dv[k]-b.dv[k];
			
			return (c);
			
		}
		
		public static Difvar operator -(double a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a-b.v;
			for (int k=0;k<nv;k++) c.dv[k]=-b.dv[k];
			
			return (c);
			
		}
		
		public static Difvar operator -(Difvar a, double b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v-b;
			for (int k=0;k<nv;k++) c.dv[k]=a.dv[k];
			
			return (c);
			
		}
		
		public static Difvar operator *(Difvar a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v*b.v;
			// Product rule. With a.v=2, a.dv[0]=1 and constant b.v=3: c.v=6 and c.dv[0]=2*0+1*3=3.
			for (int k=0;k<nv;k++) c.dv[k]=a.v*b.dv[k]+a.dv[k]*b.v;
			
			return (c);
			
		}
		
		public static Difvar operator *(double a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a*b.v;
			for (int k=0;k<nv;k++) c.dv[k]=a*b.dv[k];
			
			return (c);
			
		}
		
		public static Difvar operator *(Difvar a, double b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v*b;
			for (int k=0;k<nv;k++) c.dv[k]=a.dv[k]*b;
			
			return (c);
			
		}
		
		public static DifVector operator *(Vector a, Difvar b)
		{
			return new DifVector(a.X*b,a.Y*b,a.Z*b);
		}
		public static DifVector operator *(Difvar a, Vector b)
		{
			return new DifVector(a*b.X,a*b.Y,a*b.Z);
		}
		
		public static Difvar operator /(Difvar a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v/b.v;
			// Quotient rule. With a.v=2, a.dv[0]=1 and constant b.v=4: c.v=0.5 and
			// c.dv[0]=(4*1-2*0)/16=0.25.
			for (int k=0;k<nv;k++) c.dv[k]=(b.v*a.dv[k]-a.v*b.dv[k])/(b.v*b.v);
			
			return (c);
			
		}
		
		public static Difvar operator /(double a, Difvar b)
		{
			Difvar c=new Difvar();
			
			c.v=a/b.v;
			// With constant a, the derivative of a/b is -a*b'/b².
			for (int k=0;k<nv;k++) c.dv[k]=-a*b.dv[k]/(b.v*b.v);
			
			return (c);
			
		}
		
		public static Difvar operator /(Difvar a, double b)
		{
			Difvar c=new Difvar();
			
			c.v=a.v/b;
			for (int k=0;k<nv;k++) c.dv[k]=a.dv[k]/b;
			
			return (c);
			
		}
		
		/// <summary>
		/// Ordering uses the value only; derivatives play no part.
		/// </summary>
		public static bool operator >(Difvar a, Difvar b)
		{
			return (a.v>b.v);
			
		}
		
		
		
		public static bool operator >(Difvar a, double b)
		{
			return (a.v>b);
			
		}
		
		public static bool operator >(double a, Difvar b)
		{
			return (a>b.v);
			
		}
		
		
		public static bool operator <(Difvar a, Difvar b)
		{
			return (a.v<b.v);
			
		}
		
		public static bool operator <(Difvar a, double b)
		{
			return (a.v<b);
			
		}
		
		public static bool operator <(double a, Difvar b)
		{
			return (a<b.v);
			
		}
		
		public static bool operator >=(Difvar a, Difvar b)
		{
			return (a.v>=b.v);
		}
		
		public static bool operator >=(Difvar a, double b)
		{
			return (a.v>=b);
		}
		
		public static bool operator >=(double a, Difvar b)
		{
			return (a>=b.v);
		}
		
		public static bool operator <=(Difvar a, Difvar b)
		{
			return (a.v<=b.v);
		}
		
		public static bool operator <=(Difvar a, double b)
		{
			return (a.v<=b);
		}
		
		public static bool operator <=(double a, Difvar b)
		{
			return (a<=b.v);
		}
		
		public static bool operator ==(Difvar a, Difvar b)
		{
			return a.v==b.v;
			
		}
		
		
		public static bool operator ==(Difvar a, double b)
		{
			return a.v==b;
			
		}
		
		public static bool operator ==(double a, Difvar b)
		{
			return a==b.v;
			
		}
		
		public static bool operator !=(Difvar a, Difvar b)
		{
			return !(a.v==b.v);
		}
		public static bool operator !=(Difvar a, double b)
		{
			return !(a.v==b);
		}
		public static bool operator !=(double a, Difvar b)
		{
			return !(a==b.v);
		}
		
		
		/// <summary>
		/// Builds the result from the outer function's value f and its derivative df at g's value,
		/// multiplying df into each live slot of g. For Sin at x.v=0 with dv[0]=1, this yields
		/// value 0 and derivative cos(0)*1=1.
		/// </summary>
		protected static Difvar Chain(double f, double df, Difvar g)
		{
			//Performs the chain rule calculation on function f value, f derivative, g differentiable variable
			Difvar dif = new Difvar();
			dif.v = f;
			for(int k=0; k<nv; k++)
			{
				dif.dv[k] = df * g.dv[k];
			}
			return dif;
		}
		
		
		
		public static Difvar Sqrt(Difvar x)
		{
			double y = Math.Sqrt(x.v);
			// At zero input, the returned value also becomes 1E-16, and the derivative is
			// 0.5/1E-16=5E15 instead of infinite. Negative input gives NaN from Math.Sqrt.
			if (y == 0) y = 1E-16; //avoid divide by zero
			
			return Chain(y, 0.5/y, x);
		}
		public static Difvar Sin(Difvar x)
		{
			return (Chain(Math.Sin(x.v), Math.Cos(x.v), x));
		}
		public static Difvar Cos(Difvar x)
		{
			return (Chain(Math.Cos(x.v), -Math.Sin(x.v), x));
		}
		public static Difvar Tan(Difvar x)
		{
			// Holds the secant despite its name; its square is the derivative of tan.
			double cos_x = 1.0 / Math.Cos(x.v);
			return (Chain(Math.Tan(x.v), cos_x*cos_x,x));
		}
		public static Difvar Exp(Difvar x)
		{
			double y = Math.Exp(x.v);
			return (Chain(y,y,x));
		}
		public static Difvar Atan(Difvar x)
		{
			double y = 1.0 / (1.0 + x.v*x.v);
			return (Chain(Math.Atan(x.v), y,x));
		}
		public static Difvar Atan2(Difvar y, Difvar x)
		{
			Difvar z;
			
			// Branches by quadrant with a 1E-10 tolerance on zero. For y=1, x=-1, the second
			// branch gives atan(-1)+π=3π/4. When both arguments lie within the tolerance of zero,
			// the method throws.
			if(x.V>1E-10)
			{
				return Atan(y/x);
			}
			else if(x.V<-1E-10 && y.V>=-1E-10)
			{
				z=Atan(y/x);
				z+=Math.PI;
				return z;
			}
			else if(x.V<-1E-10 && y.V<-1E-10)
			{
				z=Atan(y/x);
				z-=Math.PI;
				return z;
			}
			else if(Math.Abs(x.V)<1E-10 && y.V>1E-10) return Math.PI/2 - Atan(x/y);
			else if(Math.Abs(x.V)<1E-10 && y.V<-1E-10) return -Math.PI/2 - Atan(x/y);
			else
				throw new Exception("Atan not defined");
		}
		public static Difvar Asin(Difvar x)
		{
			// The derivative 1/√(1-x²) becomes infinite at x=±1 and NaN beyond.
			double y = 1.0 / (Math.Sqrt((1.0+x.v)*(1.0-x.v)));
			return (Chain(Math.Asin(x.v), y,x));
		}
		public static Difvar Acos(Difvar x)
		{
			double y = -1.0 / (Math.Sqrt((1.0+x.v)*(1.0-x.v)));
			return (Chain(Math.Acos(x.v), y,x));
		}
		public static Difvar Log(Difvar x)
		{
			double y = 1.0 / x.v;
			return (Chain(Math.Log(x.v),y, x));
		}
		public static Difvar Abs(Difvar x)
		{
			double y;
			if(x.v>=0){ y=1.0;}
			else {y=-1.0;}
			return (Chain(Math.Abs(x.v),y, x));
		}
		public static Difvar Pow(Difvar a, Difvar b)
		{
			// Rewritten as exp(b·ln a), so a.v must be positive for a finite result.
			return Exp(b*Log(a));
		}
		
		public static Difvar Pow(double a, Difvar b)
		{
			return Exp(b*Math.Log(a));
		}
		
		public static Difvar Pow(Difvar a, double b)
		{
			Difvar res = new Difvar();
			res.v = Math.Pow(a.v,b);
			// Power rule. For a.v=2, a.dv[0]=1 and b=3: value 8 and derivative 3*2²=12.
			double dDdD = b*Math.Pow(a.v,b-1);
			for(int k=0;k<nv;k++)
			{
				res.dv[k] = a.dv[k] * dDdD;
			}
			return res;
		}
		
		public static Difvar Pow(Difvar a, int b)
		{
			Difvar res = new Difvar();
			res.v = Math.Pow(a.v,(double)b);
			double dDdD = b*Math.Pow(a.v,(b-1));
			for(int k=0;k<nv;k++)
			{
				res.dv[k] = a.dv[k] * dDdD;
			}
			return res;
		}
		
		
		
		
		public static Difvar Radians(Difvar a)
		{
			// Scales degrees to radians, carrying derivatives through the double operators: 180
			// becomes π.
			return a/180.0*Math.PI;
		}
		
		public static Difvar Min(Difvar a, Difvar b)
		{
			// Returns one of the operands itself, not a copy; on a tie, a is chosen.
			return a.v<=b.v?a:b;
		}
		public static Difvar Max(Difvar a, Difvar b)
		{
			return a.v>=b.v?a:b;
		}
	}
}
