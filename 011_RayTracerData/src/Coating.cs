/*
 * Coatings turn their parameters into text for ASAP, Python and plain output. The abstract base
 * routes every string through Format(string), and each subclass supplies the format strings and
 * fills their placeholders. A bare coating has no parameters. A constant coating fills {0} with
 * its reflectance and {1} with its transmittance, each written with six decimals.
 */
using System;
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// Describes the Coating at a surface.
	/// </summary>
	public abstract class AbstractCoating
	{
		public abstract string GetASAPFormat();
		public abstract string ASAPListedString(string name);
		public abstract string GetPythonFormat();
		public abstract string Format(string format);
		public abstract string GetDefaultFormat();
		public virtual string ASAPString() {return Format(GetASAPFormat());}
		/// <summary>
		/// A null or empty name gives the bare Python value; otherwise "name = " is put in front of
		/// the format before its placeholders are filled.
		/// </summary>
		public string PythonString(string varname = "") {
			if (varname == null || varname == "")
				return Format(GetPythonFormat());
			else
				return Format(varname + " = " + GetPythonFormat());
		}
		public string Format() {return Format(GetDefaultFormat());}
		public override string ToString() {return Format(GetDefaultFormat());}
	}

	/// <summary>
	/// Describes a bare surface without coating
	/// </summary>
	public class CoatingBare : AbstractCoating
	{
		#region Constructors
		public CoatingBare() {
		}
		#endregion
		public override string GetASAPFormat() {
			return "BARE";
		}
		/// <summary>
		/// Returns an empty string, so a bare coating gives no listed ASAP entry.
		/// </summary>
		public override string ASAPListedString(string name) {
			return "";
		}
		public override string GetPythonFormat() {
			return "[\"bare\"]";
		}
		/// <summary>
		/// Passes no arguments, so any format handed in must contain no placeholders.
		/// </summary>
		public override string Format(string format) {
			return String.Format(format);
		}
		public override string GetDefaultFormat() {
			return "Bare";
		}
	}

	/// <summary>
	/// Describes a nonspectral constant coating
	/// </summary>
	public class CoatingConstant : AbstractCoating
	{
		private double r, t;

		#region Constructors
		public CoatingConstant(double _r = 0, double _t = 0) {
			r = _r;
			t = _t;
		}
		#endregion

		public double T {get {return t;}}
		public double R {get {return r;}}
		/// <summary>
		/// Absortion coeff
		/// </summary>
		public double A {get {
			// Absorption is what reflectance and transmittance leave of 1: r = 0.04 and t = 0.9
			// give 0.06. A negative r yields -1 instead.
			if (r >= 0) return 1 - r - t;
			else return -1;
			}
		}

		public override string GetASAPFormat() {
			return "{0} {1}";
		}

		public override string ASAPListedString(string coatingName) {
			// The quoted name is appended after the two values, giving the form "r t  'name'".
			string listFormat = "{0} {1}  '" + coatingName + "'";
			return Format(listFormat);
		}
		public override string GetPythonFormat() {
			return "[{0}, {1}]";
		}
		public override string Format(string format) {
			return String.Format(format, RTMath.SFormat.Format(r, "0.000000"), 
									RTMath.SFormat.Format(t, "0.000000"));
		}
		public override string GetDefaultFormat() {
			return "Constant: r = {0}, t = {1}";
		}
	}
}
