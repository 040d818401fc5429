using System;

namespace RTMath
{
	/// <summary>
	/// Coefficients are stored highest power first: c[0] is the leading coefficient and c[deg] the
	/// constant term. Every instance allocates MAXDEG+1 slots so the degree can change in place.
	/// The Sturm state is static and shared by all instances. Every constructor resets sturm_length
	/// to 0, so any polynomial built after SturmInit changes the result of SturmGetSign.
	/// </summary>
	public class Polynomial {
		private const int MAXDEG = 99;
		public const double EPS = 1e-15;
		public const double TAU = 1e-12;
		private static int sturm_length;
		private static Polynomial[] sturm_array = new Polynomial[MAXDEG];

		public int deg = -1;
		public double[] c = null;
		private double poly_max = 1.0;
 
		public Polynomial(double[] c, int deg) {
			this.deg = deg;
			this.c = new double[MAXDEG+1];
			Array.Copy(c, this.c, deg+1);
			sturm_length = 0;
		}

		public Polynomial(double[] c) {
			deg = c.Length-1;
			this.c = new double[MAXDEG+1];
			Array.Copy(c, this.c, deg+1);
			sturm_length = 0;
		}

		public Polynomial(int deg = 0) {
			this.deg = deg;
			c = new double[MAXDEG + 1];
			sturm_length = 0;
		}

		public Polynomial(Polynomial p) {
			deg = p.deg;
			c = new double[MAXDEG + 1];
			Array.Copy(p.c, c, deg + 1);
			sturm_length = 0;
			sturm_length = 0;
		}

		public void SetScale(double maximum) {
			poly_max = maximum;
		}

		/// <summary>
		/// This is Horner's scheme over highest-first coefficients. For example, c = {2, 3, 1} at x
		/// = 2 gives (2*2+3)*2+1 = 15. With deg -1 it returns 0.
		/// </summary>
		public double ValueAt(double x) {
			double r = 0.0;
			for (int i = 0; i <= deg; i++)
				r = r * x + c[i];
			return r;
		}

		public Polynomial Derivative() {
			Polynomial q;
			if (deg > 0) {
				q = new Polynomial(deg - 1);
				// i1 runs from deg down to 1, so each coefficient is multiplied by its own
				// exponent. For example, {2, 3, 1} becomes {4, 3}.
				for (int i1 = deg, i = 0; i < deg; i1--, i++)
					q.c[i] = i1 * c[i];
				return q;
			} 
			else
				return new Polynomial();
		}

		public static Polynomial operator +(Polynomial a, Polynomial b) {
			return Polynomial.Add(a, b);
		}

		public static Polynomial operator -(Polynomial a, Polynomial b) {
			return Polynomial.Sub(a, b);
		}

		public static Polynomial operator -(Polynomial a) {
			Polynomial p = new Polynomial(a.deg);
			for (int i = 0; i <= a.deg; i++)
				p.c[i] = -a.c[i];
			return p;
		}

		public static Polynomial operator *(Polynomial a, Polynomial b) {
			return Polynomial.Mult(a, b);
		}

		public static Polynomial operator *(Polynomial a, double b) {
			return Polynomial.Smult(b, a);
		}

		/// <summary>
		/// Scalar multiplication commutes, so both operand orders route to Smult.
		/// </summary>
		public static Polynomial operator *(double a, Polynomial b) {
			return Polynomial.Smult(b, a);
		}

		public static Polynomial operator /(Polynomial a, double b) {
			return Polynomial.Div(b, a);
		}

		/// <summary>
		/// The degrees must match exactly. Coefficients only need to agree within EPS.
		/// </summary>
		public static bool operator ==(Polynomial a, Polynomial b) {
			if (a.deg != b.deg)
				return false;
			for (int i = 0; i <= a.deg; ++i)
				if (Math.Abs(a.c[i] - b.c[i]) > Polynomial.EPS)
					return false;
			return true;
		}

		public static bool operator !=(Polynomial a, Polynomial b) {
			if (a.deg != b.deg)
				return true;
			for (int i = 0; i <= a.deg; ++i)
				if (Math.Abs(a.c[i] - b.c[i]) > Polynomial.EPS)
					return true;
			return false;
		}

		/// <summary>
		/// Finds and returns the maximum coefficient
		/// </summary>
		public double GetMaxCoeff() {
			double max_coeff = double.NegativeInfinity;
			for (int i = 0; i <= deg; i++) {
				if (c[i] > max_coeff) {
					max_coeff = c[i];
				}
			}
			return max_coeff;
		}

		/// <summary>
		/// polynomial adition
		/// </summary>
		/// <param name="a">The first polynomial.</param>
		/// <param name="b">The second polynomial.</param>
		public static Polynomial Add(Polynomial a, Polynomial b) {
			// Coefficients are aligned at the constant term, because index deg is always the
			// constant in the highest-first layout.
			int p = a.deg;
			int q = b.deg;
			int maxdeg = Math.Max(p, q);
			var c = new Polynomial(maxdeg);
			int i;
			if (p == q) {
				for (i = 0; i <= maxdeg; ++i)
					c.c[i] = a.c[i] + b.c[i];
			} 
			else if (p < q) {
				for (i = 0; i <= p; ++i)
					c.c[q - i] = a.c[p - i] + b.c[q - i];
				for (i = p + 1; i <= q; ++i)
					c.c[q - i] = b.c[q - i];
			} 
			else {
				for (i = 0; i <= q; ++i)
					c.c[p - i] = a.c[p - i] + b.c[q - i];
				for (i = q + 1; i <= p; ++i)
					c.c[p - i] = a.c[p - i];
			}
			c.deg = maxdeg;
			// Leading terms that cancelled, as in (x^2+1) + (-x^2), are stripped here.
			c.Reduce();
			return c;
		}
		/// <summary>
		/// Adds a lower degree polynomial to higher degree polynomial
		/// </summary>
		/// <param name="poly_add">Poly_add.</param>
		/// <param name="poly_final">Poly_final.</param>
		public static void AddCoefficients(Polynomial poly_add, ref Polynomial poly_final) {
			// This works in place and aligns at the constant term. The degree of poly_final is
			// kept and no Reduce follows.
			int p = poly_final.deg;
			int q = poly_add.deg;
			if (p < q)
				throw new Exception("AddCoefficients: polynomial to add has a higher degree than final polynomial!");
			for (int i = 0; i <= q; ++i)
				poly_final.c[p - i] += poly_add.c[q - i];
		}

		/// <summary>
		/// polynomial subtraction
		/// </summary>
		/// <returns>The difference a - b.</returns>
		/// <param name="a">The minuend.</param>
		/// <param name="b">The subtrahend.</param>
		public static Polynomial Sub(Polynomial a, Polynomial b) {
			int maxdeg = Math.Max(a.deg, b.deg);
			Polynomial c = new Polynomial(maxdeg);
			int i;
			if (a.deg == b.deg) {
				for (i = 0; i <= maxdeg; ++i)
					c.c[a.deg - i] = a.c[a.deg - i] - b.c[b.deg - i];
			} 
			else if (a.deg < b.deg) {
				for (i = 0; i <= a.deg; ++i)
					c.c[b.deg - i] = a.c[a.deg - i] - b.c[b.deg - i];
				for (i = a.deg + 1; i <= b.deg; ++i)
					c.c[b.deg - i] -=  b.c[b.deg - i];
			} 
			else {
				for (i = 0; i <= b.deg; ++i)
					c.c[a.deg - i] = a.c[a.deg - i] - b.c[b.deg - i];
				for (i = b.deg + 1; i <= a.deg; ++i)
					c.c[a.deg - i] = a.c[a.deg - i];
			}
			c.deg = maxdeg;
			c.Reduce();
			return c;
		}

		/// <summary>
		/// multipliies two polynomials
		/// </summary>
		public static Polynomial Mult(Polynomial a, Polynomial b) {
			int p = a.deg;
			int q = b.deg;
			Polynomial c = new Polynomial(p + q);
			for (int i = 0; i <= a.deg; ++i) {
				for (int j = 0; j <= b.deg; ++j) {
					// Index i+j in the product matches exponent (p-i)+(q-j), because both inputs
					// are highest-first.
					c.c[j + i] += a.c[i] * b.c[j];
				}
			}
			c.Reduce();
			return c;
		}

		/// <summary>
		/// multiplies a polynomial with a scalar multiplication
		/// </summary>
		public static Polynomial Smult(Polynomial a, double s) {
			Polynomial c = new Polynomial(a.deg);
			for (int i = 0; i <= a.deg; i++)
				c.c[i] = s * a.c[i];
			c.Reduce();
			return c;
		}

		/// <summary>
		/// multiplies a polynomial with a scalar multiplication
		/// </summary>
		public static Polynomial Smult(double s, Polynomial a) {
			Polynomial c = new Polynomial(a.deg);
			for (int i = 0; i <= a.deg; i++)
				c.c[i] = s * a.c[i];
			c.Reduce();
			return c;
		}

		/// <summary>
		/// divides a polynomial by a scalar 
		/// </summary>
		public static Polynomial Div(double s, Polynomial a) {
			Polynomial c = new Polynomial(a.deg);
			for (int i = 0; i <= a.deg; i++)
				c.c[i] = a.c[i] / s;
			return c;
		}


		/// <summary>
		/// Drops the first shift coefficients and lowers deg by shift. The vacated slots are
		/// zeroed.
		/// </summary>
		public void LShift(int shift) {
			deg -= shift;
			for (int i = 0; i <= deg; i++) {
				c[i] = c[i + shift];
				if (shift > 0)
					c[i + shift] = 0.0;
			}
		}

		/// <summary>
		/// Reduce
		/// </summary>
		public void Reduce(int max_degree = MAXDEG) {
			// check the max_degree of the polynomial
			if (deg > max_degree) {
				int diff = deg - max_degree;
				for (int i = 0; i < diff; ++i)
					c[i] = 0.0;
			}
			// check which coefficients are zero, so that the degree can be reduced
			int shift=0;
			for (int i = 0; i <= deg; ++i) {
				bool t = CheckCoeff(poly_max, i, ref c[i]);
				if (t) {
					shift++;
					continue;
				}
				else
					break;
			} // for
			LShift(shift);
		}

		private bool CheckCoeff(double max_root, int idx, ref double coeff) {
			// For example, with poly_max = 10, deg 3 and c[0] = 1e-14, the scaled value is 1e-11,
			// which is at least TAU, so the coefficient is kept.
			double c = coeff * Math.Pow(max_root, deg - idx);
			if (Math.Abs(c) < TAU) {
				coeff = 0.0;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Long division with quotient degree p.deg - q.deg. q.c[0] must be nonzero. The remainder
		/// keeps p's layout, and its eliminated leading entries are removed by the Reduce call.
		/// </summary>
		public static void PolyDiv(Polynomial p, Polynomial q, ref Polynomial m, ref Polynomial r) {
			int diff = p.deg - q.deg;
			if (diff < 0)
				throw new Exception("Polynomial division: Degree of q > p!");
			m = new Polynomial(diff);
			r = new Polynomial(p);
			int j = p.deg;
			for (int i = 0; i <= diff; ++i) {
				m.c[i] = r.c[i] / q.c[0];
				for (int k = 0; k <= q.deg; ++k)
					r.c[i + k] -= m.c[i] * q.c[k];
				--j;
			} // for
			r.Reduce(p.deg - 1);
		}

		/// <summary>
		/// Linfac: divides a Polynomial p by the binomial (x-a),
		/// the remainder is dropped, so a should be a root of p
		/// </summary>
		public static Polynomial Linfac(Polynomial p, double a) {
			// Synthetic division with b_i = p_i + a*b_(i-1). For example, x^2-3x+2 divided by
			// (x-1) gives {1, -2}. The final remainder is never computed.
			int q = p.deg - 1;
			Polynomial poly_result = new Polynomial(q);
			double bim1 = 0.0;
			double bi = 0.0;
			for (int i = 0; i <= q; ++i) {
				bi = p.c[i] + a * bim1;
				poly_result.c[i] = bi;
				bim1 = bi;
			}
			return poly_result;
		}

		/// <summary>
		/// Computes the power of a polynomial
		/// </summary>
		public static Polynomial Pow(Polynomial poly, int exp) {
			double[] c = { 1.0 };
			Polynomial p = new Polynomial(c, c.Length - 1);

			// if exp = 0 return the "unit polynomial" 
			if (exp == 0)
				return p;
			// handle negativ exponents
			if (exp < -EPS)
				exp = -exp; // for now do this, don't bother about roots on the negative real line

			// exponentiation by squaring
			while (exp != 0) {
				if (exp % 2 == 1)
					p = p * poly;
				exp >>= 1;
				poly = poly * poly;
			}
			return p;
		}

		/// <summary>
		/// EuclideanAlgorithm: p and g get updated --> the greatest common
		/// divisor of p and g can be found after the loop
		/// </summary>
		public static Polynomial[] EuclideanAlgorithm(Polynomial p, Polynomial q) {
			// The array is sized p.deg+1 because each division lowers the degree by at least one.
			// The remainders are stored negated, which makes this a Sturm sequence. The last
			// stored entry serves as the gcd of p and q.
			Polynomial[] euclidean_array = new Polynomial[p.deg+1];
			Polynomial P = new Polynomial();
			Polynomial Q = new Polynomial();
			Polynomial Rem = new Polynomial();
			Polynomial Quot = new Polynomial();
			P = p;
			Q = q;
			euclidean_array[0] = P;

			if (p.deg <= 0) 
				return euclidean_array;
			
			euclidean_array[1] = Q;
			int i = 2;
			while (true) {
				Polynomial.PolyDiv(P, Q, ref Quot, ref Rem);
				// The loop stops when the remainder vanishes or the divisor is constant. With a
				// constant divisor, that divisor is the last entry.
				if (Rem.deg < 0 || Q.deg == 0)
					break;
				P = Q;
				Q = -Rem; // take the negative remainder to handle the signs
				euclidean_array[i] = -Rem;
				++i;
			}
			// sturm_length is set only here and not on the early return above. That return happens
			// only for p.deg <= 0, where the value is left as it was.
			sturm_length = i; 
			return euclidean_array;
		}

		/// <summary>
		/// Entries with |a| &lt;= EPS are skipped without replacing the previous nonzero sign. For
		/// example, {1, 0, -2} counts 1 change.
		/// </summary>
		public static int SignChange(double[] a) {
			int len = a.Length;
			int count = 0;
			double previous = a[0];
			double coeff = 0.0;
			for (int i = 0; i < len-1; ++i) {
				coeff = a[i + 1];
				if (Math.Abs(coeff) > Polynomial.EPS) {
					if (previous * coeff < 0)
						count++;
					previous = coeff;
				}
			}
			return count;
		}

		/// <summary>
		/// Only the first sturm_length entries are used, not ea.Length. Zero values are skipped, as
		/// in SignChange.
		/// </summary>
		public static int Wsign(Polynomial[] ea, double x) {
			int len = sturm_length;
			int count = 0;
			double previous = ea[0].ValueAt(x);
			double coeff = 0.0;
			for (int i = 0; i < len-1; ++i) {
				coeff = ea[i + 1].ValueAt(x);
				if (previous * coeff < 0.0) 
					count++;
				if (coeff != 0.0)
					previous = coeff;
			}
			return count;
		}

		/// <summary>
		/// After this call, SturmGetSign(a) - SturmGetSign(b) gives the number of distinct real
		/// roots in (a, b].
		/// </summary>
		public static void SturmInit(Polynomial p) {
			Polynomial pp = p.Derivative();
			sturm_array = EuclideanAlgorithm(p, pp);
		}

		public static int SturmGetSign(double x) {
			return Wsign(sturm_array, x);
		}

		public double GetUpperRootBound() {
			if (Math.Abs(c[deg]) < 1e-10) {
				return ZeroBound_LagrangeMaclaurin();
			}
			else {
				return Math.Min(ZeroBound(),ZeroBound_LagrangeMaclaurin());
			}
		}
			
		/// <summary>
		/// The K&F zero bound
		/// </summary>
		public double ZeroBound() {
			//Find the max coefficient (besides c[n])
			//    gam = max{  (|ci|/|cn|)^(1/(n- i))} and return 2*gam
			double gam = 0.0;
			double b = 0.0;
			double coeff = 0.0;
			// Uses ratios to the leading coefficient c[0]. The result is min(2*max|c_i/c_0|^(1/i),
			// 1 + max|c_i/c_0|). For example, x^2-4 gives gam = 2 and b = 4, so the result is
			// min(4, 5) = 4.
			for (int i = 1; i <= deg; ++i) {
				coeff = Math.Abs(c[i] / c[0]);
				gam = Math.Max(gam, Math.Pow(coeff, 1.0 / i));
				if (coeff > b)
					b = coeff;
			}
			// take the smaller root bound
			return Math.Min(2.0 * gam, 1 + b);
		}

		/// <summary>
		/// Returns the upper bound of all roots using the Lagrange-Maclaurin formula
		/// </summary>
		public double ZeroBound_LagrangeMaclaurin() {
			// after normalizing, c[0] == 1

			double leading_coefficient = c[0];
			// This divides the coefficients of this instance in place, so the polynomial stays
			// normalised afterwards.
			for (int i = 0; i <= deg; i++) {
				c[i] = c[i] / leading_coefficient;
			}
			double bound;
			double max_coeff = 0.0;
			int max_exp = 0;
			GetMaxNegCoeff(ref max_coeff, ref max_exp);
			bound = 1.0 + Math.Pow(max_coeff, 1.0 / (deg - max_exp));
			return bound;
		}


		public void GetMaxNegCoeff(ref double max_coeff, ref int max_exp) {
			max_coeff = 0.0;
			max_exp = 0;
			bool first_negative = true;

			for (int i = 0; i <= deg; i++) {
				// Only coefficients below zero count; with none, max_coeff stays 0.
				// max_exp is the exponent of the first such coefficient.
				if (Math.Abs(c[i])>max_coeff && c[i]<0.0) {
					max_coeff = Math.Abs(c[i]);
				}
				// get the highest exponent where coeff is negative
				if (c[i]<0.0 && first_negative) {
					max_exp = deg - i;
					first_negative = false;
				}
			}
		}
			
		/// <summary>
		/// Finds the roots of the polynomial using intervals to start iteration
		/// </summary>
		public static int FindRoots(Polynomial poly, double bound_a, double bound_b, ref double[] poly_roots) {
			const double max_error = EPS; 
			const double max_error_fcn = EPS;
			const int max_iter = 30;
			int iter = 0;
			// find intervals for all roots
			int num_roots = 0;
			double[] intervals = new double[0];

			// poly is passed by ref and replaced by its square-free, normalised form. Callers see
			// the changed polynomial after the call.
			FindIntervals(bound_a, bound_b, ref poly, ref intervals, ref num_roots);
			poly_roots = new double[num_roots];

			// declaration of start and end x-coordinates
			double x_start = intervals[0];
			double x_end;
			// declaration of the root
			double root;
			// Usage of the Ridder method to find the real roots 
			for (int i = 0, j = 0; j < num_roots; ++j) {
				x_end = intervals[j + 1];
				// this should not ever happen!
				if (double.IsNegativeInfinity(x_end)) {
					continue;
				}
				root = Ridder.FindRoot(poly.ValueAt, x_start, x_end, max_error, max_error_fcn, max_iter, ref iter);
				poly_roots[i] = root;
				x_start = x_end;
				++i;
			}
			return num_roots;
		}

		public static void FindIntervals(double bound_a, double bound_b, ref Polynomial poly, ref double[] intervals, ref int num_roots) {
			num_roots = 0;
			int start = 0, end = 0, diff = 0;
			double x_start, x_end, precision;
			bool first = true;
			// The outer loop is needed to find all roots!
			// It starts with the entire interval until this
			// was checked, afterwards the "new" right end
			// becomes the left end to find the next roots
			if (bound_a - bound_b > TAU) {
				// Reversed bounds are swapped. Both ends are widened by a relative factor, so a
				// bound of 0 is not widened.
				x_end = bound_a + 0.0001 * bound_a;
				x_start = bound_b - 0.0001*bound_b;
				bound_b = bound_a;
			}
			else {
				x_start = bound_a + 0.001 * bound_a;
				x_end = bound_b + 0.001 * bound_b;
			}
			// - normalize coefficients
			// - remove multiple roots
			// - reinitialize sturm algorithm
			SturmInit(poly);
			RemoveMultipleRoots(ref poly);
			NormalizeCoeffs(ref poly);
			SturmInit(poly);

			// Determine the roots of the polynomial by reducing the
			// sturm-sequence at the left starting point l_a and
			// the right starting pt. l_b. The differences of these
			// two values yield the number of roots of the polynomial
			do {
				start = SturmGetSign(x_start);
				end = SturmGetSign(x_end);
				diff = Math.Abs(start - end);
				if (first) { // get the left end of the first interval
					intervals = new double[diff+1];
					for (int i = 0; i < intervals.Length; ++i){
						intervals[i] = double.NegativeInfinity;
					}
					intervals[0] = x_start;
					first = false;
				}
				// get the right end of the interval
				intervals[num_roots + diff] = x_end;
				// --> for each found interval, the most left x-coordinate
				// of the interval becomes the most right x-coordinate
				if (diff==1){
					x_start = intervals[num_roots+1];
					//get the most left end of next interval... loop needed if >= 2 roots exist when using the Sturm Method
					for (int j = 2; j < intervals.Length && num_roots + j < intervals.Length; ++j) {
						if (double.IsNegativeInfinity(intervals[num_roots + j])) {
							continue;
						}
						else { // position found!
							x_end = intervals[num_roots + j];
							break;
						}
					}
					num_roots = num_roots + diff;
				}
				else if (diff == 0) { 
					x_start = intervals[num_roots];
					for (int j = 1; j < intervals.Length && num_roots + j < intervals.Length; ++j) {
						if (double.IsNegativeInfinity(intervals[num_roots + j])) {
							continue;
						}
						else { // position found
							x_end = intervals[num_roots + j];
							break;
						}
					}
					if (intervals[intervals.Length - 1] - x_start < TAU)
						return;
				}
				else { // --> if the algorithm works correctly,
					   // this should never happen
					precision = Math.Abs(x_start - x_end);
					// shift end to the right
					x_end = x_start + 0.5 * precision;
					if (precision < 1e-5)
						return;
				}
			}
			while (bound_b - x_start > TAU || first);
		}

		/// <summary>
		/// Removes the multiple roots of a polynomial using the Sturm principal remainder sequence
		/// </summary>
		public static void RemoveMultipleRoots(ref Polynomial poly) {
			if (sturm_array[0].c[0] == 0.0)
				throw new Exception("Before Calling RemoveMultipleRoots the method InitSturm has to be called!");
			
			// The last Sturm entry is gcd(p, p'). Dividing by it leaves each root once, so
			// (x-1)^2(x-2) becomes (x-1)(x-2), up to a scale.
			Polynomial gpsr = sturm_array[sturm_length - 1];
			Polynomial rest = new Polynomial(0), quot = new Polynomial(0);

			Polynomial.PolyDiv(poly, gpsr, ref quot, ref rest);
			poly = quot;
		}

		/// <summary>
		/// Force the polynomial to be "normalized", ie. set c[0] = 1, by
		/// dividing the coefficients c[i] by c[0]
		/// </summary>
		public static void NormalizeCoeffs(ref Polynomial poly) {
			double quot = poly.c[0];
			for (int i = 0; i <= poly.deg; ++i) {
				poly.c[i] = poly.c[i] / quot;
			}
		}

		/// <summary>
		/// Quartic
		/// </summary>
		public static void Quartic(double a, double b, double c, double d, double e, ref int nsol) {
			Polynomial f = new Polynomial(4);
			f.c[0] = a;
			f.c[1] = b;
			f.c[2] = c;
			f.c[3] = d;
			f.c[4] = e;
			double xacc = EPS;
			double fcn_acc = EPS;
			int ma = 30;
			double[] tau;
			double[] rest = new double[3];
			double fa;
			int ns, na, nb;
			Polynomial h;
			double xb;
			if (Math.Abs(a) < EPS) {
				Print("Not a quartic polynomial");
				nsol = 0;
			} 
			else {
				tau = new double[4];
				nsol = 0;
				fa = f.ZeroBound();
				SturmInit(f);
				// na - nb counts the distinct positive roots of f in (0, fa].
				na = SturmGetSign(0.0);
				nb = SturmGetSign(fa);
				f.Write("Quartic");
				ns = na - nb;
				Print("Number of positive roots = " + ns);
				
				if (ns == 0)
					return;
				int iter = 0;
				if (ns == 1) {
					nsol = 1;
					tau[0] = Ridder.FindRoot(f.ValueAt, 0, fa, xacc, fcn_acc, ma, ref iter);
					Print("Unique solutions = " + tau[0]);
				} 
				else if (ns == 3) {
					tau[0] = Ridder.FindRoot(f.ValueAt, 0, fa, xacc, fcn_acc, ma, ref iter);
					Print("One solution is = " + tau[0]);
					h = Linfac(f, tau[0]);
					// the cubic's positive roots follow tau[0]
					Cubic(h.c[0], h.c[1], h.c[2], h.c[3], ref nsol, ref rest);
					Array.Copy(rest, 0, tau, 1, nsol++);
				} 
				else {
					//Bisection
					Print("Bisection needed");
					double xa = 0.0, xc = fa;
					while (true){
						// xb bisects (xa, xc) until (0, xb] holds exactly one of the positive roots;
						// ns counts the roots in (0, xb].
						xb = 0.5 * (xa + xc);
						ns = na - SturmGetSign(xb);
						Print("gamma = " + xb + " nsol = " + ns);
						if (ns == 1) {
							Print(" 1 zero between 0 and " + xb);
							nsol = 1;
							break;
						}
						if (ns == 0) xa = xb; else xc = xb;
					} // while
					
					if (ns == 2) {
						// 2 positive zero between 0 and xb
						tau[0] = Ridder.FindRoot(f.ValueAt, 0, xb, xacc, fcn_acc, ma, ref iter);
						tau[1] = Ridder.FindRoot(f.ValueAt, 0, xb, xacc, fcn_acc, ma, ref iter);
						nsol = 2;					
					} 
					else {
						// 1 positive zero between 0 and xb, the others from the cubic
						tau[0] = Ridder.FindRoot(f.ValueAt, 0, xb, xacc, fcn_acc, ma, ref iter);
						Print("One solution is = " + tau[0]);
						h = Linfac(f, tau[0]);
						Cubic(h.c[0], h.c[1], h.c[2], h.c[3], ref nsol, ref rest);
						Array.Copy(rest, 0, tau, 1, nsol++);
					}
				}
			}
		}

		/// <summary>
		/// Cubic
		/// </summary>
		public static void Cubic(double a, double b, double c, double d, ref int nsol, ref double[] tau) {
			// Finds one real root within ZeroBound of 0, kept if positive, deflates to a quadratic
			// and keeps only the positive quadratic roots. tau needs at least 3 slots.
			Polynomial h = new Polynomial(3);
			h.c[0] = a;
			h.c[1] = b;
			h.c[2] = c;
			h.c[3] = d;
			
			double xacc = EPS;
			double fcn_acc = EPS;
			int ma = 30;
			double tb = 0.0;
			nsol = 0;
			double fa = h.ZeroBound();
			int iter = 0;
			tau[0] = Ridder.FindRoot(h.ValueAt, -fa, fa, xacc, fcn_acc, ma, ref iter);
			nsol = tau[0] > 0.0 ? 1 : 0;
			Print("One solution is = " + tau[0]);
			Polynomial p = Linfac(h, tau[0]);
			double p0 = p.c[0];
			double p1 = p.c[1];
			double p2 = p.c[2];
			// A negative discriminant means the deflated quadratic has no real roots, so only
			// tau[0], if positive, is reported.
			double disc = p1 * p1 - 4.0 * p0 * p2;

			if (disc < 0.0) 
				return;

			disc = Math.Sqrt(disc);
			tb = (-p1 - disc) / (2.0 * p0);
			if (tb > 0.0) 
				tau[nsol++] = tb;
			
			tb = (-p1 + disc) / (2.0 * p0);
			if (tb > 0.0) 
				tau[nsol++] = tb;

			Print("Other solutions are " + tau[1] + " and " + tau[2]);
		}
			
		/// <summary>
		/// Root polishing: using the newton method
		/// </summary>
		public static void Root_Polishing(Polynomial p, double[] roots, int num_iter=5) {
			Polynomial pp = p.Derivative();
			// we need to save all the steps
			double[] help_x = new double[num_iter+1];
			double[] help_f = new double[num_iter+1];
			double func_val, func_deriv_val;
			int index_min_error;

			// Each root gets up to num_iter Newton steps, and the iterate with the smallest |p| is
			// kept. The result is accepted only if it moved by at most 1e-7 relative to the root
			// and lowered the residual.
			for (int i = 0; i < roots.Length; ++i) {
				help_x[0] = roots[i]; // zero point
				help_f[0] = Math.Abs(p.ValueAt(help_x[0]));
				index_min_error = 0;
				for (int j = 0; j < num_iter; ++j) {
					func_val = p.ValueAt(help_x[j]);
					func_deriv_val = pp.ValueAt(help_x[j]);
					help_x[j + 1] = help_x[j] - func_val / func_deriv_val;
					help_f[j + 1] = Math.Abs(p.ValueAt(help_x[j + 1]));
					if (help_f[j + 1] < help_f[j]) {
						index_min_error = j + 1;
					}
				}
				double x_min = help_x[index_min_error];
				// select the correct root value
				if (Math.Abs((x_min - roots[i]) / Math.Abs(roots[i])) <= 1e-7 &&
					Math.Abs(p.ValueAt(x_min)) < Math.Abs(p.ValueAt(roots[i]))) {
					roots[i] = x_min;
				}
			}
		}

		/// <summary>
		/// Write the specified s.
		/// </summary>
		public void Write(string s) {
			Print("===\n Polynomial " + s);
			for (int i = 0; i <= deg; ++i)
				Print("c[" + i + "]=" + c[i]);
			Print("\n ==============");
		}

		public static void Print(string s) {
			Console.WriteLine(s);
		}

		/// <summary>
		/// Returns the nth row of Pascal's triangle which has a total of n+1 entries
		/// for n >= 0, example: poly_exponend = 3 ==> (a+x)^3
		/// </summary>
		public static void PascalsTriangle(int poly_exponent, ref double[] coeff) {
			// Zero and negative exponents are rejected.
			if (poly_exponent < EPS){
				throw new Exception("Exponent of polynomial must be bigger than zero!");
			}
			coeff = new double[poly_exponent+1];
			for (int k=0; k<=poly_exponent; ++k) {
				coeff[k] = Polynomial.BinomialCoeff(poly_exponent, k);
			}
		}


		/// <summary>
		/// k &lt;= 0 and k == n both return 1 before the range check.
		/// </summary>
		public static double BinomialCoeff(int n, int k) {
			double coeff = 0.0;
			if (k <= 0.0 || Math.Abs(k-n) <= EPS) {
				return 1.0;
			}
			if (k > n)
				throw new Exception("k>n: Binomial Coefficient can not be computed!");
			else {
				// SimpleMath's running product in double, so no int factorial overflows from n = 13 on.
				coeff = SimpleMath.BinomialCoeff(n, k);
			}
			return coeff;
		}

		public static int Factorial(int x) {
			int res, i;
			// x == 0 returns 1. The EPS test on an int is the same as an exact zero check.
			if (Math.Abs(x) <= EPS)
				return 1;
			if (x < 0)
				throw new Exception("factorial of negative value!");
			else {
				res = 1;
				i = 1;
				while (i <= x) {
					res = checked(res * i);
					i++;
				}
			}
			return res;
		}

		public override bool Equals(object obj) {
			if (obj == null || this.GetType() != obj.GetType())
				return false;
			Polynomial p = (Polynomial) obj;
			return this == p;
		}

		/// <summary>
		/// The hash depends only on deg. This keeps it consistent with ==, which treats
		/// coefficients within EPS as equal.
		/// </summary>
		public override int GetHashCode() {
			return deg.GetHashCode();
		}

		public override string ToString() {
			// Always prints the first five coefficient slots, whatever the degree.
			return String.Format("Poly [deg: {0}, coef: {1}, {2}, {3}, {4}, {5}", deg,c[0],c[1],c[2],c[3],c[4]);
		}
	} // class poly
} // namespace RTMath
