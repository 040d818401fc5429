/*
 * Copies the optic attribute set between assembly-level objects and the part definitions they come
 * from, in both directions. Saving finds every face proxy and occurrence in the assembly carrying
 * the set and writes each attribute onto the underlying face or component definition. Importing
 * walks the occurrence tree, writes definition-level attributes onto each part occurrence, and
 * builds face proxies for tagged part faces so their attributes appear in the assembly context.
 * Both directions add missing attributes and overwrite existing ones by name, but never delete
 * attributes that exist only on the target.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ralneDex.Classes
{
    public class FX64_AttributeTransfer
    {
        public static void SaveAttributesInPartDocuments(AssemblyDocument argAssembly)
        {
            // FindObjects with "*" for attribute name and value returns every object in the
            // assembly that has this set, whatever its attributes hold; only face proxies and
            // occurrences are used below.
            var attrs = (argAssembly.AttributeManager).FindObjects("FX64_Optic_Attributes" , "*" , "*");
            AttributeSet attrib_set = null;
            foreach (FaceProxy sFace in attrs.OfType<FaceProxy>())
            {
                foreach (Inventor.Attribute att in sFace.AttributeSets["FX64_Optic_Attributes"])
                {
                    // The target set on the native face is created on first use and reused
                    // afterwards, so a face that already carries the set keeps its other
                    // attributes.
                    if (!sFace.NativeObject.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                    {
                        attrib_set = sFace.NativeObject.AttributeSets.Add("FX64_Optic_Attributes");


                    }
                    else
                    {
                        attrib_set = sFace.NativeObject.AttributeSets["FX64_Optic_Attributes"];
                    }
                    // Matching is by attribute name: an existing attribute only gets its value
                    // replaced, while a new one is created with the source's value type so the
                    // stored type matches.
                    if (attrib_set.NameIsUsed[att.Name])
                    {
                        attrib_set[att.Name].Value = att.Value;
                    }
                    else
                    {
                        attrib_set.Add(att.Name, att.ValueType, att.Value);
                    }
                }
            }
            foreach (ComponentOccurrence sOcc in attrs.OfType<ComponentOccurrence>())
            {
                foreach (Inventor.Attribute att in sOcc.AttributeSets["FX64_Optic_Attributes"])
                {
                    // For an occurrence the target is its component definition, so the values
                    // reach the referenced part or subassembly rather than staying on this single
                    // placement.
                    if (!sOcc.Definition.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                    {
                        attrib_set = sOcc.Definition.AttributeSets.Add("FX64_Optic_Attributes");


                    }
                    else
                    {
                        attrib_set = sOcc.Definition.AttributeSets["FX64_Optic_Attributes"];
                    }
                    if (attrib_set.NameIsUsed[att.Name])
                    {
                        attrib_set[att.Name].Value = att.Value;
                    }
                    else
                    {
                        attrib_set.Add(att.Name, att.ValueType, att.Value);
                    }
                }
            }
        }

        public static void ImportAttributesFromPartDocuments(AssemblyDocument argAssembly)
        {
            // Both locals start as null; RecurseAssembly only uses them as working slots,
            // reassigning them before each use.
            AttributeSet targetAttrSet = null;
            FaceProxy targetproxy = null;

            RecurseAssembly(argAssembly.ComponentDefinition.Occurrences, ref targetAttrSet, ref targetproxy);
            // The browser dialog reloads its data only after the whole tree has been copied, so it
            // sees the imported attributes.
            FX64_Utility.LambdaSpectApplication.BrowserDialog.LoadDocumentData();
        }

        /// <summary>
        /// Depth-first walk: part occurrences are processed directly and assembly occurrences
        /// recurse into their sub-occurrences. Occurrences whose definition is neither kind are
        /// passed over. The two ref parameters hold the most recently used set and face proxy
        /// across all levels of the recursion.
        /// </summary>
        private static void RecurseAssembly(System.Collections.IEnumerable argOccurrences, ref AttributeSet targetSet, ref FaceProxy fp)
        {
            object tmpObj;
            foreach (ComponentOccurrence cmpOcc in argOccurrences)
            {
                if (cmpOcc.Definition is PartComponentDefinition)
                {
                    // Searches the part document itself, so the faces found are native faces and
                    // need a proxy before they can be tagged in the assembly.
                    var attrs = (cmpOcc.Definition.Document as PartDocument).AttributeManager.FindObjects("FX64_Optic_Attributes", "*", "*");
                    if (cmpOcc.Definition.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                    {
                        foreach (Inventor.Attribute att in cmpOcc.Definition.AttributeSets["FX64_Optic_Attributes"])
                        {
                            if (!cmpOcc.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                            {
                                targetSet = cmpOcc.AttributeSets.Add("FX64_Optic_Attributes");


                            }
                            else
                            {
                                targetSet = cmpOcc.AttributeSets["FX64_Optic_Attributes"];
                            }
                            if (targetSet.NameIsUsed[att.Name])
                            {
                                targetSet[att.Name].Value = att.Value;
                            }
                            else
                            {
                                targetSet.Add(att.Name, att.ValueType, att.Value);
                            }

                        }
                    }
                    foreach (Face sFac in attrs.OfType<Face>())
                    {
                        // The proxy places the part face in this occurrence's context. If the
                        // result is not a FaceProxy, that face is skipped.
                        cmpOcc.CreateGeometryProxy(sFac, out tmpObj);
                        fp = tmpObj as FaceProxy;
                        if (fp != null)
                        {
                            foreach (Inventor.Attribute att in sFac.AttributeSets["FX64_Optic_Attributes"])
                            {
                                if (!fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
                                {
                                    targetSet = fp.AttributeSets.Add("FX64_Optic_Attributes");


                                }
                                else
                                {
                                    targetSet = fp.AttributeSets["FX64_Optic_Attributes"];
                                }
                                if (targetSet.NameIsUsed[att.Name])
                                {
                                    targetSet[att.Name].Value = att.Value;
                                }
                                else
                                {
                                    targetSet.Add(att.Name, att.ValueType, att.Value);
                                }
                            }
                        }
                    }

                }
                else if (cmpOcc.Definition is AssemblyComponentDefinition)
                {
                    // SubOccurrences exposes the children of a subassembly placement, so deeper
                    // parts are reached through the same loop.
                    RecurseAssembly(cmpOcc.SubOccurrences, ref targetSet, ref fp);
                }

            }
        }


    }
}
