/*
 * Creates a light-source part from a template and places it in the active assembly.
 * CreateLghtSource copies the template to a name built by FX64_Utility only when that file does
 * not exist yet, adds it as an occurrence at the given matrix, then tags it with a fresh GUID,
 * type markers, the ray file path and that file's full bytes. A separate helper draws lists of
 * random integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using RayTracerOpenCL;

using Inventor;



using System.Runtime.InteropServices;


namespace ralneDex
{
    public class RayFile
    {       
        public RayFile()
        { 
        }

        public ComponentOccurrence CreateLghtSource(string name, string path, string _templateFileName, Matrix matrix)
        {
            //Create a new file
            Document TemplateDoc = FX64_Utility.InvApp.Documents.Open(_templateFileName, false);
            string sFile = "";
            // When no name can be built the method returns null before any component is added.
            if (!FX64_Utility.createCurrentOccurrenceName(_templateFileName, name, ref sFile))
            {
                return null;
            }
            if (!System.IO.File.Exists(sFile))
            {
                try
                {
                    // SilentOperation is on only around SaveAs and is switched off in finally,
                    // even when the save throws.
                    FX64_Utility.InvApp.SilentOperation = true;
                    TemplateDoc.SaveAs(sFile, false);
                }
                catch
                {
                    MessageBox.Show("Error creating File " + sFile, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                finally
                {
                    FX64_Utility.InvApp.SilentOperation = false;
                }
            }
            TemplateDoc.Close(true);

            //Create a new Component in the current Assembly
            ComponentOccurrence NewComponent = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition.Occurrences.Add(sFile, matrix);

            //Store the Photon Data into the Component attributes
            AttributeSet attributeSetData = null;

            // An existing attribute set is reused, so repeated calls do not add a second set of
            // this name.
            if (NewComponent.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                attributeSetData = NewComponent.AttributeSets.get_Item("FX64_Optic_Attributes");
            }
            else
            {
                attributeSetData = NewComponent.AttributeSets.Add("FX64_Optic_Attributes", false);
            }

            if (attributeSetData != null)
            {
                NewComponent.SetAttribute("FX64_LightSource_GUID", Guid.NewGuid().ToString(), ValueTypeEnum.kStringType);
                NewComponent.SetAttribute("Ray_FilePath", path, ValueTypeEnum.kStringType);
                NewComponent.SetAttribute("FX64_LightSource_Type", "Ray", ValueTypeEnum.kStringType);
                NewComponent.SetAttribute("FX64_Type", "RayLightSource", ValueTypeEnum.kStringType);
                // Store raw data into attributes
                var handle = System.IO.File.ReadAllBytes(path);

                // A missing or unreadable path throws here, after the component is already in the
                // assembly.
                NewComponent.SetAttribute("Ray_Data", handle, ValueTypeEnum.kByteArrayType);
            }

            return NewComponent;

        }

        


        private List<int> randomize(int count, int lowest, int highest, bool bUnique)
        {
            Random rand = new Random();
            
            List<int> list = new List<int>();
            int number = 0;
            while (list.Count < count)
            {
                // Convert.ToInt32 rounds to nearest, so values span lowest to highest inclusive;
                // e.g. lowest 0, highest 3 and NextDouble 0.9 give 2.7, stored as 3.
                number = Convert.ToInt32(rand.NextDouble() * (highest - lowest) + lowest);
                // With bUnique, count must not exceed highest - lowest + 1, or the loop cannot
                // finish.
                if (bUnique && list.Contains(number))
                {
                    continue;
                }
                list.Add(number);
            }
            return list;
        }
        
    }
}
