/*
 * Groups a document name with its property-set descriptions. addPropSet skips a set already in the
 * list; because FX64iPropertySet does not override Equals, this is a reference comparison.
 */
using System;
using System.Collections.Generic;

namespace RalmeNo
{
	/// <summary>
	/// Holds data about documents property sets
	/// </summary>
	[Serializable]
	public class FX64docProperties
	{
		private string _docname = "{}";
		private List<FX64iPropertySet> _PropertySets;

		public string DocName
		{
			get { return _docname; }
			set { _docname = value; }
		}
		public List<FX64iPropertySet> PropertySets
		{
			get { return _PropertySets; }
		}

		public FX64docProperties(string docName)
		{
			_docname = docName;
			_PropertySets = new List<FX64iPropertySet>();
		}

		public void addPropSet(FX64iPropertySet propToAdd)
		{
			if (!_PropertySets.Contains(propToAdd))
				_PropertySets.Add(propToAdd);
		}
	}
}
