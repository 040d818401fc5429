/*
 * Groups a property-set name with its property descriptions. addProp skips an entry already
 * present; because FX64iProperty does not override Equals, this is a reference comparison.
 */
using System;
using System.Collections.Generic;

namespace RalmeNo
{
	/// <summary>
	/// Holds data about Property Sets within documents
	/// </summary>
	[Serializable]
	public class FX64iPropertySet
	{
		private string _propsetname = "{}";
		private List<FX64iProperty> _SetProperties;

		public string PropSetName
		{
			get { return _propsetname; }
			set { _propsetname = value; }
		}
		public List<FX64iProperty> SetProperties
		{
			get { return _SetProperties; }
		}

		public FX64iPropertySet(string propName)
		{
			_propsetname = propName;
			_SetProperties = new List<FX64iProperty>();
		}

		public void addProp(FX64iProperty propToAdd)
		{
			if (!_SetProperties.Contains(propToAdd))
				_SetProperties.Add(propToAdd);
		}
	}
}
