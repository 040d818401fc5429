/*
 * One piece of a generated file name, rendered according to its Type: the source file name, a
 * literal Value, the current time formatted by Name, or an iProperty read from a document. The two
 * getString overloads differ in how they open documents: through an Apprentice server component,
 * or through the Inventor application, which reuses the active document when its path matches.
 * When Prop.ModelProperty is set, the property is read from the file referenced by the first view
 * on the first sheet of the drawing. Every result passes through FX64FileNameValidation before it
 * is returned.
 */
using System;
using Inv = Inventor;

namespace RalmeNo
{
	[Serializable]
	public class FX64NameElement
	{
		#region fields

		private string _name = "";
		private string _value = "";
		private NameElementType _type;
		/// <summary>
		/// Prop is dereferenced for iProperty elements. If it is null, the lookup throws inside the
		/// try and the element falls back to Value.
		/// </summary>
		private FX64iProperty _prop = null;

		#endregion

		#region properties

		/// <summary>
		/// iProperty name, or Format of the Timestamp or instruction for Filename Generation:
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// String or identical copy of the the Name
		/// </summary>
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public NameElementType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// If the prop is not NULL then this property will be used instead Name and Value, solely.
		/// Null by default.
		/// </summary>
		public FX64iProperty Prop
		{
			get { return _prop; }
			set { _prop = value; }
		}

		#endregion

		#region constructors

		public FX64NameElement()
		{
		}

		public FX64NameElement(string name, string value, NameElementType type)
		{
			Name = name;
			Value = value;
			Type = type;
		}

		public FX64NameElement(string name, string value, NameElementType type, FX64iProperty prop)
		{
			Name = name;
			Value = value;
			Type = type;
			Prop = prop;
		}

		#endregion

		/// <summary>
		/// Return the String value of the FX64NameElement
		/// </summary>
		/// <param name="FileName">FullFileName</param>
		/// <param name="_apprentice">ApprenticeServerComponent object</param>
		/// <returns></returns>
		public string getString(string FileName, Inv.ApprenticeServerComponent _apprentice)
		{
			string o = "";
			switch (Type)
			{
				case NameElementType.Filename:
					{
						// The name is compared case-insensitively. "FileNameAndExtension" turns
						// "C:\a\Part1.ipt" into "Part1.ipt", and any other name gives "Part1".
						if (Name.ToLower().Equals("filenameandextension"))
						{
							o = System.IO.Path.GetFileName(FileName);
						}
						else
						{
							o = System.IO.Path.GetFileNameWithoutExtension(FileName);
						}
					} break;

				case NameElementType.iProperty:
					{
						// Value is the fallback text if opening the document or finding the
						// property throws.
						o = Value;
						try {
							Inv.ApprenticeServerDocument doc = _apprentice.Open(FileName);
							try
							{
								Log.Write("getString 2");
								// Sheets and DrawingViews are indexed from 1, so this reads the
								// first view of the first sheet. A failure here leaves doc
								// pointing at the file named by FileName.
								if (Prop.ModelProperty)
								{
									Log.Write("Try to open document: " + FileName);
									Inv.ApprenticeServerDrawingDocument drDoc = _apprentice.Open(FileName) as Inv.ApprenticeServerDrawingDocument;
									Log.Write("Document is open now. Sheets count: " + drDoc.Sheets.Count);
									if (drDoc.Sheets.Count > 0)
									{
										Log.Write("Referenced file: " + drDoc.Sheets[1].DrawingViews[1].ReferencedFile.FullFileName);
										doc = _apprentice.Open(drDoc.Sheets[1].DrawingViews[1].ReferencedFile.FullFileName);
										Log.Write("Referenced file is open now.");
									}
								}
							}
							catch{o = "ModelPropError";}
							// Property set 4 is searched by PropName, and if several properties
							// match, the last one wins. Every other set is read by PropID through
							// get_ItemByPropId. A model-redirect failure leaves o as
							// "ModelPropError", but a successful lookup here overwrites it.
							if (Prop.PropSetID != 4)
							{
								Log.Write("PropSet4 - try to get PropId: " + Prop.PropID);
								o = doc.PropertySets[Prop.PropSetID].get_ItemByPropId(Prop.PropID).Value.ToString();
								Log.Write("PropId value: " + o);
							}
							else
							{
								foreach (Inv.Property prop in doc.PropertySets[Prop.PropSetID])
								{
									if (prop.Name.Equals(Prop.PropName))
									{
										Log.Write("Other PropSet - try to get property: " + Prop.PropName);
										o = prop.Value.ToString();
										Log.Write("Property value: " + o);
									}
								}
							}
						}
						catch (Exception ex)
						{ Log.Write(ex.InnerException != null ? ex.InnerException.Message : ex.Message); }
					}
					break;
				case NameElementType.String:
						o = Value;
					break;
				case NameElementType.Timestamp:
					// Name carries the timestamp spec, such as "Date/Underscore".
					o = FX64TimeStamp.getFormattedCurrentDateTime(Name);
					break;
			}

			o = FX64FileNameValidation.removeInvalidFileNameChars(o);

			return o;
		}

		/// <summary>
		/// Return the String value of the FX64NameElement
		/// </summary>
		/// <param name="FileName">FullFileName</param>
		/// <param name="_inventor">Application object</param>
		/// <returns></returns>
		public string getString(string FileName, Inv.Application _inventor)
		{
			string o = "";
			switch (Type)
			{
				case NameElementType.Filename:
					{
						if (Name.ToLower().Equals("filenameandextension"))
						{
							o = System.IO.Path.GetFileName(FileName);
						}
						else
						{
							o = System.IO.Path.GetFileNameWithoutExtension(FileName);
						}
					} break;

				case NameElementType.iProperty:
					{
						o = Value;
						try
						{
							Inv.Document doc = null;
							// Paths are compared case-insensitively. A match reuses the active
							// document, and any other file is opened without being made visible.
							if (_inventor.ActiveDocument.FullFileName.ToLower().Equals(FileName.ToLower()))
								doc = _inventor.ActiveDocument;
							else
								doc = _inventor.Documents.Open(FileName, false);
							try
							{
								Log.Write("getString 1");
								if (Prop.ModelProperty)
								{
									Log.Write("Try to open document: " + FileName);
									// A document that is not a drawing gives null here. The
									// following Sheets access then throws into the catch, which
									// sets "ModelPropError", and the lookup continues on the
									// original document.
									Inv.DrawingDocument drDoc = doc as Inv.DrawingDocument;
									Log.Write("Document is open now. Sheets count: " + drDoc.Sheets.Count);
									if (drDoc != null)
									{
										if (drDoc.Sheets.Count > 0)
										{
											Log.Write("Referenced file: " + drDoc.Sheets[1].DrawingViews[1].ReferencedFile.FullFileName);
											doc = _inventor.Documents.Open(drDoc.Sheets[1].DrawingViews[1].ReferencedFile.FullFileName, false);
											Log.Write("Referenced file is open now.");
										}
									}
								}
							}
							catch { o = "ModelPropError"; }
							if (Prop.PropSetID != 4)
							{
								Log.Write("PropSet4 - try to get PropId: " + Prop.PropID);
								o = doc.PropertySets[Prop.PropSetID].get_ItemByPropId(Prop.PropID).Value.ToString();
								Log.Write("PropId value: " + o);
							}
							else
							{
								foreach (Inv.Property prop in doc.PropertySets[Prop.PropSetID])
								{
									if (prop.Name.Equals(Prop.PropName))
									{
										Log.Write("Other PropSet - try to get property: " + Prop.PropName);
										o = prop.Value.ToString();
										Log.Write("Property value: " + o);
									}
								}
							}
						}
						catch { }
					}
					break;
				case NameElementType.String:
					o = Value;
					break;
				case NameElementType.Timestamp:
					o = FX64TimeStamp.getFormattedCurrentDateTime(Name);
					break;
			}

			o = FX64FileNameValidation.removeInvalidFileNameChars(o);

			return o;
		}

	}
}
