/*
 * A serializable pair of strings, a name and a value. The parameterless constructor leaves both
 * null.
 */
using System;

namespace ralneDex.IES
{
	[Serializable()]
	internal class FX64_IES_Attribute
	{
		private string attName;
		private string attValue;
		public string AttName
		{
			get
			{
				return attName;
			}

			set
			{
				attName = value;
			}
		}
		public string AttValue
		{
			get
			{
				return attValue;
			}

			set
			{
				attValue = value;
			}
		}

		public FX64_IES_Attribute()
		{
		}

		public FX64_IES_Attribute(string Name, string Value)
		{
			attName = Name;
			attValue = Value;
		}
	}
}
