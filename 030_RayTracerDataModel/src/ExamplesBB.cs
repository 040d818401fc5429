/*
 * Two console demonstrations of Difvar and DifVector. Example1 builds scalar Difvar values,
 * combines them with double operands, applies each static math function to x and prints every
 * comparison operator for Difvar-Difvar, Difvar-double and double-Difvar pairs. Example2 builds
 * DifVectors from three Difvar values and prints operator mixes, Length and Unit get and set, Dot,
 * Cross, DistanceTo and DecomposePerpPar. Each step only writes its result through ToString;
 * nothing is returned or checked.
 */
using System;

namespace RayTracerDataModel
{
	/// <summary>
	/// DIFVAR example.
	/// </summary>
	public static class ExamplesBB
	{
		/// <summary>
		/// Difvar example 1
		/// </summary>
		public static void Example1()
		{

			// x and y are built with true and c with false; Difvar.Nv is printed after each true
			// construction, so the console shows its value as these are added.
			Difvar x = new Difvar (1.0, true);
			Console.WriteLine ("Dif number x: " + x.ToString ());
			Console.WriteLine ("Number of independent varibales: " + Difvar.Nv);

			Difvar y = new Difvar (3.0, true);
			Console.WriteLine ("Dif number y: " + y.ToString ());
			Console.WriteLine ("Number of independent varibales: " + Difvar.Nv);

			Difvar c = new Difvar (0.0, false);
			Console.WriteLine ("Dif number c: " + c.ToString ());
			// A double on the left selects the double-first addition overload; the value is 0 + 1
			// + 3 = 4.
			c = 0.0 + x + y;
			Console.WriteLine ("Dif number c = 0 + x + y: " + c.ToString ());

			// d is a plain double, -3, so dd = -(d - x) has value -(-3 - 1) = 4.
			double d = -y.V;
			Difvar dd = new Difvar (3.0, false);
			Console.WriteLine ("Dif number d: " + dd.ToString ());
			dd = -(d - x);
			Console.WriteLine ("Dif number d = -(-3 - x): " + dd.ToString ());

			// Value 1·1 + 3·3 = 10; the next expression has value -3 + 1/3 + 2 - 1.5 + 3 + 18 - 3
			// + 7 ≈ 22.83, which d keeps as a plain double.
			Difvar e = (+x * x + y * y);
			Console.WriteLine ("Dif number e = + x * x + y * y: " + e.ToString ());
			e = (-y + x / y + 2.0 / x - y / 2.0 + 3.0 * x + y * 6.0 - 3.0 + 7.0);
			Console.WriteLine ("Dif number e = -y + x/y + 2/x - y/2 + 3*x + y*6 - 3 + 7: " + e.ToString ());
			d = e.V;

			// Each call overwrites f with a function of x at value 1, so only Pow(x, x), value 1,
			// is left for the comparisons below.
			Difvar f = Difvar.Sqrt (x);
			Console.WriteLine ("Dif number f=Sqrt(x): " + f.ToString ());
			f = Difvar.Sin (x);
			Console.WriteLine ("Dif number f=Sin(x): " + f.ToString ());
			f = Difvar.Cos (x);
			Console.WriteLine ("Dif number f=Cos(x): " + f.ToString ());
			f = Difvar.Tan (x);
			Console.WriteLine ("Dif number f=Tan(x): " + f.ToString ());
			f = Difvar.Asin (x);
			Console.WriteLine ("Dif number f=aSin(x): " + f.ToString ());
			f = Difvar.Acos (x);
			Console.WriteLine ("Dif number f=aCos(x): " + f.ToString ());
			f = Difvar.Atan (x);
			Console.WriteLine ("Dif number f=aTan(x): " + f.ToString ());
			f = Difvar.Exp (x);
			Console.WriteLine ("Dif number f=Exp(x): " + f.ToString ());
			f = Difvar.Log (x);
			Console.WriteLine ("Dif number f=Log(x): " + f.ToString ());
			f = Difvar.Abs (x);
			Console.WriteLine ("Dif number f=Abs(x): " + f.ToString ());
			f = Difvar.Pow (x, 2.0);
			Console.WriteLine ("Dif number f=Pow(x,2.0): " + f.ToString ());
			f = Difvar.Pow (x, 2);
			Console.WriteLine ("Dif number f=Pow(x,2): " + f.ToString ());
			f = Difvar.Pow (2.0, x);
			Console.WriteLine ("Dif number f=Pow(2.0, x): " + f.ToString ());
			f = Difvar.Pow (x, y);
			Console.WriteLine ("Dif number f=Pow(x,y): " + f.ToString ());
			f = Difvar.Pow (x, x);
			Console.WriteLine ("Dif number f=Pow(x,x): " + f.ToString ());

			bool ok = f > e;
			Console.WriteLine ("f>e: " + ok);
			ok = f >= e;
			Console.WriteLine ("f>=e: " + ok);
			ok = f < e;
			Console.WriteLine ("f<e: " + ok);
			ok = f <= e;
			Console.WriteLine ("f<=e: " + ok);
			ok = f == e;
			Console.WriteLine ("f==e: " + ok);
			ok = f != e;
			Console.WriteLine ("f!=e: " + ok);

			// Here d is the double copied from e.V, not the Difvar dd, so these use the
			// Difvar-double overloads.
			ok = f > d;
			Console.WriteLine ("f>dd: " + ok);
			ok = f >= d;
			Console.WriteLine ("f>=dd: " + ok);
			ok = f < d;
			Console.WriteLine ("f<dd: " + ok);
			ok = f <= d;
			Console.WriteLine ("f<=dd: " + ok);
			ok = f == d;
			Console.WriteLine ("f==dd: " + ok);
			ok = f != d;
			Console.WriteLine ("f!=dd: " + ok);

			// Double on the left, Difvar on the right; d holds e's own value, so each pair has
			// equal values.
			ok = d > e;
			Console.WriteLine ("dd>e: " + ok);
			ok = d >= e;
			Console.WriteLine ("dd>=e: " + ok);
			ok = d < e;
			Console.WriteLine ("dd<e: " + ok);
			ok = d <= e;
			Console.WriteLine ("dd<=e: " + ok);
			ok = d == e;
			Console.WriteLine ("dd==e: " + ok);
			ok = d != e;
			Console.WriteLine ("dd!=e: " + ok);

		}

		/// <summary>
		/// Difvecotr example 2
		/// </summary>
		public static void Example2()
		{
			Difvar x = new Difvar (1.0, true);
			Console.WriteLine ("Dif number x: " + x.ToString ());
			Console.WriteLine ("Number of independent varibales: " + Difvar.Nv);

			Difvar y = new Difvar (3.0, true);
			Console.WriteLine ("Dif number y: " + y.ToString ());
			Console.WriteLine ("Number of independent varibales: " + Difvar.Nv);

			Difvar z = new Difvar (5.0, true);
			Console.WriteLine ("Dif number z: " + z.ToString ());
			Console.WriteLine ("Number of independent varibales: " + Difvar.Nv);

			// g and u share the components x, y, z and differ only in the fourth argument, 1.0
			// versus 0.0.
			DifVector g = new DifVector (x, y, z, 1.0);
			Console.WriteLine ("Dif vector g: " + g.ToString ());

			DifVector u = new DifVector (x, y, z, 0.0);
			Console.WriteLine ("Dif vector h: " + u.ToString ());

			DifVector h = new DifVector ();
			Console.WriteLine ("Dif vector i: " + h.ToString ());
			// h is rebuilt from u with VectorType.POINT, and u is then replaced by h.Vec.
			h = new DifVector (VectorType.POINT, u);
			Console.WriteLine ("Dif vector i: " + h.ToString ());
			u = h.Vec;

			Console.WriteLine ("Dif vector g: " + g.ToString ());
			// One expression mixes DifVector·DifVector, DifVector/DifVector, double·DifVector,
			// DifVector·double, double/DifVector and DifVector/double, reaching each of those
			// operator overloads.
			h = g * u + g / u + 3.0 * u - g * 7.0 + 7.0 / g - u / 2.0;
			Console.WriteLine ("Dif vector i: " + h.ToString ());

			Difvar l = g.Length;
			Console.WriteLine ("Length of g: " + l.ToString ());
			// Setting Length to 1.0 and reading it back prints what the setter left.
			g.Length = 1.0;
			l = g.Length;
			Console.WriteLine ("Length of g: " + l.ToString ());


			h = g.Unit;
			Console.WriteLine ("Dif vector i: " + h.ToString ());
			// Assigns through the Unit setter with g itself as the source.
			g.Unit = g;
			Console.WriteLine ("Dif vector g: " + g.ToString ());

			Difvar o = DifVector.Dot (g, u);
			Console.WriteLine ("Dif number vectorproduct: " + o.ToString ());

			h = DifVector.Cross (g, u);
			Console.WriteLine ("Dif vector i: " + h.ToString ());


			Difvar dist = g.DistanceTo (u);
			Console.WriteLine ("Dif number dist: " + dist.ToString ());

			DifVector p = new DifVector ();
			DifVector q = new DifVector ();
			// DecomposePerpPar returns a Difvar, kept in dist, and fills p and q by reference; p
			// is printed as npar and q as nperp.
			dist = DifVector.DecomposePerpPar (u, g, ref p, ref q);
			Console.WriteLine ("Dif vector npar: " + p.ToString () );
			Console.WriteLine ("Dif vector nperp: " + q.ToString ());

		}
	}
}
