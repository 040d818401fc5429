/*
 * Builds an output file name by joining, in list order, the text each FX64NameElement renders,
 * then appending an extension. The two getString overloads are identical except for what they pass
 * to the elements: an Apprentice server component or an Inventor application object. When
 * IgnoreOrphanStrings is set, a literal String element placed directly before an element that
 * renders blank is dropped. If everything renders empty, the source file's name without its
 * extension is used instead. initialize seeds one Filename element when the list is empty, so the
 * result then defaults to the source name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Inv = Inventor;

namespace RalmeNo
{
	/// <summary>
	/// Handles Filename Generation
	/// </summary>
	[Serializable]
	public class FX64ConvertedFileName
	{
		private string _name = "";
		private List<FX64NameElement> _nameElements = new List<FX64NameElement>();
		/// <summary>
		/// When true, getString removes a separator string that would otherwise be left hanging
		/// before an empty value.
		/// </summary>
		private bool _ignoreOrphanStrings = false;

		#region properties

		public List<FX64NameElement> NameElements
		{
			get { return _nameElements; }
			set { _nameElements = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public bool IgnoreOrphanStrings
		{
			get { return _ignoreOrphanStrings; }
			set { _ignoreOrphanStrings = value; }
		}

		#endregion

		#region constructors

		public FX64ConvertedFileName()
		{
		}

		public FX64ConvertedFileName(bool ignoreOrphanStrings)
		{
			_ignoreOrphanStrings = ignoreOrphanStrings;
		}

		public FX64ConvertedFileName(string name)
		{
			_name = name;
		}

		public FX64ConvertedFileName(string name, bool ignoreOrphanStrings)
		{
			_name = name;
			_ignoreOrphanStrings = ignoreOrphanStrings;
		}

		#endregion

		/// <summary>
		/// Initialization of the class 
		/// </summary>
		public void initialize()
		{
			// The seeded element is named "Filename", not "filenameandextension", so it renders
			// the source name without its extension.
			if (NameElements.Count == 0)
				addElement(new FX64NameElement("Filename", "Drawing1", NameElementType.Filename));
		}

		/// <summary>
		/// Adds new FX64NameElement to the FX64ConvertedFileName.NameElements list
		/// </summary>
		/// <param name="newElement"></param>
		public void addElement(FX64NameElement newElement)
		{
			NameElements.Add(newElement);
		}

		/// <summary>
		/// Return string value computed from the FX64NameElements list
		/// </summary>
		/// <param name="FileName">Full File Name String</param>
		/// <param name="_apprentice">ApprenticeServerComponet object</param>
		/// <param name="Extension"></param>
		/// <returns></returns>
		public string getString(string FileName, Inv.ApprenticeServerComponent _apprentice, string Extension)
		{
			//if NameElement is empty then remove the preceding string element
			StringBuilder result = new StringBuilder();
			// Each rendered value is kept with its element type so that the next element can clear
			// it. Example: Filename "Part1", String "_", iProperty "" gives "Part1" + "" + "" =
			// "Part1" instead of "Part1_".
			if (_ignoreOrphanStrings)
			{
				StringAndType[] ArrayOfString = new StringAndType[NameElements.Count];

				int i = 0;
				foreach (FX64NameElement element in NameElements)
				{
					ArrayOfString[i] = new StringAndType(element.getString(FileName, _apprentice), element.Type);

					// The first element has no predecessor, so it is never used to clear anything.
					if (i > 0)
					{
						// A whitespace-only value counts as blank. It is trimmed to empty only
						// when the element before it is a String. After any other type, the
						// whitespace stays in the result.
						if (ArrayOfString[i].StringValue.Trim().Equals(""))
						{
							if (ArrayOfString[i - 1].ElementType == NameElementType.String)
							{
								ArrayOfString[i - 1].StringValue = "";
								ArrayOfString[i].StringValue = ArrayOfString[i].StringValue.Trim();
							}
						}
					}
					i++;
				}

				foreach (StringAndType strEl in ArrayOfString)
					result.Append(strEl.StringValue);
			}
			else
			{
				foreach (FX64NameElement element in NameElements)
					result.Append(element.getString(FileName, _apprentice));
			}

			// Fallback: for "C:\a\Part1.idw" with no rendered text, the name becomes "Part1".
			if (result.ToString() == string.Empty)
				result = new StringBuilder(Path.GetFileNameWithoutExtension(FileName));
			// Any dots in Extension are removed before exactly one dot is added, so "pdf" and
			// ".pdf" both give "Part1.pdf".
			result.Append("." + Extension.Replace(".", ""));

			return result.ToString();
		}

		/// <summary>
		/// Return string value computed from the FX64NameElements list
		/// </summary>
		/// <param name="FileName">Full File Name String</param>
		/// <param name="_inventor">Application object</param>
		/// <param name="Extension"></param>
		/// <returns></returns>
		public string getString(string FileName, Inv.Application _inventor, string Extension)
		{
			//if NameElement is empty then remove the preceding string element
			StringBuilder result = new StringBuilder();
			if (_ignoreOrphanStrings)
			{
				// This is the same orphan-string pass as the Apprentice overload, but each element
				// reads its document through the Inventor application.
				StringAndType[] ArrayOfString = new StringAndType[NameElements.Count];

				int i = 0;
				foreach (FX64NameElement element in NameElements)
				{
					ArrayOfString[i] = new StringAndType(element.getString(FileName, _inventor), element.Type);

					if (i > 0)
					{
						if (ArrayOfString[i].StringValue.Trim().Equals(""))
						{
							if (ArrayOfString[i - 1].ElementType == NameElementType.String)
							{
								ArrayOfString[i - 1].StringValue = "";
								ArrayOfString[i].StringValue = ArrayOfString[i].StringValue.Trim();
							}
						}
					}
					i++;
				}

				foreach (StringAndType strEl in ArrayOfString)
					result.Append(strEl.StringValue);
			}
			else
			{
				foreach (FX64NameElement element in NameElements)
					result.Append(element.getString(FileName, _inventor));
			}

			if (result.ToString() == string.Empty)
				result = new StringBuilder(Path.GetFileNameWithoutExtension(FileName));
			result.Append("." + Extension.Replace(".", ""));

			return result.ToString();
		}

		#region helper class

		/// <summary>
		/// Helper class for store String and Type properties as one instance
		/// </summary>
		internal class StringAndType
		{

			private string _stringValue = "";
			/// <summary>
			/// The type defaults to String, which is the type that a following blank element may
			/// clear.
			/// </summary>
			private NameElementType _elementType = NameElementType.String;

			#region constructors

			public StringAndType() { }

			public StringAndType(string stringValue, NameElementType elementType)
			{
				this._stringValue = stringValue;
				this._elementType = elementType;
			}

			#endregion

			#region properties

			public string StringValue
			{
				get { return _stringValue; }
				set { _stringValue = value; }
			}

			public NameElementType ElementType
			{
				get { return _elementType; }
				set { _elementType = value; }
			}

			#endregion
		}

		#endregion
	}

}
