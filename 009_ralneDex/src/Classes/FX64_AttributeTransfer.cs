/*
 * Copies the optic attribute set between an assembly and its parts. Saving finds the face proxies
 * and occurrences in the assembly that carry the set and writes each attribute onto the part face
 * behind the proxy or onto the occurrence's definition. Importing walks the occurrence tree,
 * descending into sub-assemblies. It copies attributes from each part definition onto its
 * occurrence, and from each tagged part face onto a face proxy made through that occurrence. An
 * attribute already present by name has its value overwritten; a missing one is added with the
 * source's value type.
 */
using System.Linq;
using Inventor;

namespace ralneDex.Classes
{
	public class FX64_AttributeTransfer
	{
		public static void SaveAttributesInPartDocuments(AssemblyDocument argAssembly)
		{
			// Wildcards for attribute name and value, so any object holding the set is returned,
			// whatever it contains.
			var FoundObjects = argAssembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "*", "*");
			AttributeSet TargetSet = null;

			foreach (FaceProxy item in FoundObjects.OfType<FaceProxy>())
			{
				foreach (Attribute Att in item.AttributeSets["FX64_Optic_Attributes"])
				{
					// The target set is looked up or created per attribute, so a source set with
					// no attributes creates nothing on the target.
					if (item.NativeObject.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] == false)
					{
						TargetSet = item.NativeObject.AttributeSets.Add("FX64_Optic_Attributes");
					}
					else
					{
						TargetSet = item.NativeObject.AttributeSets["FX64_Optic_Attributes"];
					}
					if (TargetSet.NameIsUsed[Att.Name])
					{
						TargetSet[Att.Name].Value = Att.Value;
					}
					else
					{
						TargetSet.Add(Att.Name, Att.ValueType, Att.Value);
					}
				}
			}
			// A part definition is shared by its occurrences, so when several occurrences set the
			// same name, the one processed last wins.
			foreach (ComponentOccurrence item in FoundObjects.OfType<ComponentOccurrence>())
			{
				foreach (Attribute Att in item.AttributeSets["FX64_Optic_Attributes"])
				{
					if (item.Definition.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] == false)
					{
						TargetSet = item.Definition.AttributeSets.Add("FX64_Optic_Attributes");
					}
					else
					{
						TargetSet = item.Definition.AttributeSets["FX64_Optic_Attributes"];
					}
					if (TargetSet.NameIsUsed[Att.Name])
					{
						TargetSet[Att.Name].Value = Att.Value;
					}
					else
					{
						TargetSet.Add(Att.Name, Att.ValueType, Att.Value);
					}
				}
			}
		}
		public static void ImportAttributesFromPartDocuments(AssemblyDocument argAssembly)
		{
			AttributeSet TargetSet = null;
			FaceProxy Face = null;

			RecurseAssembly(argAssembly.ComponentDefinition.Occurrences, ref TargetSet, ref Face);

			// Reloads the browser dialog's data so it shows the attributes just imported.
			FX64_Utility.FenvoZaApplication.BrowserDialog.LoadDocumentData();
		}

		private static void RecurseAssembly(System.Collections.IEnumerable argOccurrences, ref AttributeSet targetSet, ref FaceProxy fp)
		{
			object dyn;

			foreach (ComponentOccurrence CompOcc in argOccurrences)
			{
				if (CompOcc.Definition is PartComponentDefinition)
				{
					var FoundObjects = (CompOcc.Definition.Document as PartDocument).AttributeManager.FindObjects("FX64_Optic_Attributes", "*", "*");
					if (CompOcc.Definition.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						foreach (Attribute Att in CompOcc.Definition.AttributeSets["FX64_Optic_Attributes"])
						{
							if (CompOcc.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] == false)
							{
								targetSet = CompOcc.AttributeSets.Add("FX64_Optic_Attributes");
							}
							else
							{
								targetSet = CompOcc.AttributeSets["FX64_Optic_Attributes"];
							}
							if (targetSet.NameIsUsed[Att.Name])
							{
								targetSet[Att.Name].Value = Att.Value;
							}
							else
							{
								targetSet.Add(Att.Name, Att.ValueType, Att.Value);
							}
						}
					}
					foreach (Face item in FoundObjects.OfType<Face>())
					{
						// Places the part face in this occurrence's context; faces that yield no
						// FaceProxy are skipped.
						CompOcc.CreateGeometryProxy(item, out dyn);
						if ((fp = dyn as FaceProxy) != null)
						{
							foreach (Attribute Att in item.AttributeSets["FX64_Optic_Attributes"])
							{
								if (fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] == false)
								{
									targetSet = fp.AttributeSets.Add("FX64_Optic_Attributes");
								}
								else
								{
									targetSet = fp.AttributeSets["FX64_Optic_Attributes"];
								}
								if (targetSet.NameIsUsed[Att.Name])
								{
									targetSet[Att.Name].Value = Att.Value;
								}
								else
								{
									targetSet.Add(Att.Name, Att.ValueType, Att.Value);
								}
							}
						}
					}
				}
				else if (CompOcc.Definition is AssemblyComponentDefinition)
				{
					RecurseAssembly(CompOcc.SubOccurrences, ref targetSet, ref fp);
				}
			}
		}
	}
}
