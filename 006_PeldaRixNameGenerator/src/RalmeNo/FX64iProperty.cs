/*
 * Serializable description of one iProperty: its name, a stored value, its numeric ID and the ID
 * of the property set that holds it. FX64NameElement uses PropSetID to choose lookup by ID or by
 * name, and ModelProperty to read from the drawing's referenced model.
 */
using System;

namespace RalmeNo
{
	/// <summary>
	/// Serializable class that holds informations about the iProperty
	/// </summary>
	[Serializable]
	public class FX64iProperty
	{
		private string _PropName = "{}";
		private string _PropValue = "{}";
		/// <summary>
		/// Both IDs default to 0 when the parameterless constructor is used, such as during
		/// deserialization.
		/// </summary>
		private int _PropID = 0;
		private int _PropSetID = 0;
		private bool _modelProperty = false;

		#region properties

		public bool ModelProperty
		{
			get { return _modelProperty; }
			set { _modelProperty = value; }
		}

		public string PropName
		{
			get { return _PropName; }
			set { _PropName = value; }
		}

		public string PropValue
		{
			get { return _PropValue; }
			set { _PropValue = value; }
		}

		public int PropID
		{
			get { return _PropID; }
			set { _PropID = value; }
		}

		public int PropSetID
		{
			get { return _PropSetID; }
			set { _PropSetID = value; }
		}

		#endregion

		public FX64iProperty(string propName, string propValue, int propID, int propSetID)
		{
			_PropName = propName;
			_PropValue = propValue;
			_PropID = propID;
			_PropSetID = propSetID;
		}

		public FX64iProperty()
		{
		}
	}
}
