using System;
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// Description of Medium.
	/// </summary>
	public class Medium
	{
		/// <summary>
		/// Type of the medium, mMonochromatic or mDispersive
		/// </summary>
		private MediumType type;
		private int id;
		
		private double n, k;
		public ScatterModell scatterModel;

		public double albedo;
		
		string shortName;
		private int referencedTimes;
		#region Constructors
		/// <summary>
		/// Constructor should only be used by MediumManager
		/// </summary>
		public Medium(double _n = 1.0, double _k = 0, double _albedo = 1.0, MediumType mediumType = MediumType.mMonochromatic) {
			// An id of -1 means the medium holds no id yet; AddReference assigns one.
			id = -1;
			n = _n;
			k = _k;
			type = mediumType;
			shortName = String.Format("newmedium");
			albedo = _albedo;
			referencedTimes = 0;
		}

		/// <summary>
		/// Constructs a medium with refractive index n, k, and referencedname _shortName
		/// </summary>
		public Medium(double _n, double _k, string _shortName) : this(_n, _k, 1.0, MediumType.mMonochromatic) {
			shortName = _shortName;
		}
		#endregion
		/// <summary>
		/// Gets the refractive index with the specified wavl (in m)
		/// Only needed for Dispersive materials
		/// </summary>
		public double GetRefractiveIndexRe(double wavl) {
			// A monochromatic medium ignores wavl.
			if(type == MediumType.mMonochromatic)
				return n;
			throw new NotImplementedException("Dispersive Media not implemented");
		}
		/// <summary>
		/// Gets the refractive index with the specified wavl  (in m)
		/// Only needed for Dispersive materials
		/// </summary>
		public double GetRefractiveIndexIm(double wavl) {
			if(type == MediumType.mMonochromatic)
				return k;
			throw new NotImplementedException("Dispersive Media not implemented");
		}
		/// <summary>
		/// Returns the absorption coefficent at the specified wavl (in m)
		/// </summary>
		public double GetAbsorptionCoefficient(double wavl) {
			// α = 4πk/λ, per metre for wavl in metres; k = 1e-6 at 5e-7 m gives about 25.1 per
			// metre. It uses k for every medium type.
			return 4*Math.PI * k / wavl; 
		}

		#region MediumManager specific
		public int Id {
			get {
				return id;
			}
		}
		public string ShortName {
			get {
				return shortName;
			}
			set {
				shortName = value;
			}
		}
		/// <summary>
		/// Without an id on either side nothing changes and -80 is returned. The first call sets
		/// the id and a count of 1; later calls only count up and ignore _id.
		/// </summary>
		public int AddReference(int _id = -1) {
			if(id < 0 && _id < 0)
				return -80;
			if(id < 0) {
				this.id = _id;
				referencedTimes = 1;
			} else {
				referencedTimes++;
			}
			return id;
		}
		public int RemoveReference(int _id) {
			// Only a matching id counts down. Once the count is 0 the id goes back to -1 whatever
			// _id was passed, also for a medium given an id by Initialize.
			if(id == _id && referencedTimes > 0)
				referencedTimes--;
			if(referencedTimes == 0) {
				this.id = -1;
			}
			return id;
		}
		/// <summary>
		/// Not for public!
		/// </summary>
		public void Initialize(int _id) {
			// Sets the id without touching the count, so the next AddReference counts from 0 to 1.
			this.id = _id;
		}
		#endregion
		#region Scattermodel specific
		public void AddScatteringModell(ScatterModell scatMod) {
			scatterModel = scatMod;
		}
		#endregion
		#region String Methods
		public string GetASAPFormat() {
			return "{1}";
		}
		public string GetASAPListedFormat() {
			//format: n k '{shortName}' - should not be used!
			if(type == MediumType.mMonochromatic)
				return "  {2}`{3}  '{1}'";
			return "";
		}
		public string ASAPString() {
			// ToUpper applies to the whole text, the short name included.
			return Format(GetASAPFormat()).ToUpper();
		}
		public string ASAPListedString(string temp = "") {
			return Format(GetASAPListedFormat()).ToUpper();
		}
		public string GetPythonFormat() {
			if(type == MediumType.mMonochromatic)
				return "({0}, {2}, {3})";
			return "";
		}
		public string PythonString(string varname = "") {
			if (varname == null || varname == "")
				return Format(GetPythonFormat());
			else
				return Format(varname + " = " + GetPythonFormat());
		}
		public string Format(string format) {
			return String.Format(format, id, shortName, RTMath.SFormat.Format(n, "0.000000"),
				RTMath.SFormat.Format(k, "0.000000"));
		}
		public string GetDefaultFormat() {
			if(type == MediumType.mMonochromatic)
				return "Monochromatic - ID: {0}; n = {2}, k = {3}";
			
			return "";
		}
		public override string ToString() {
			return Format(GetDefaultFormat());
		}
		#endregion
	}
}
