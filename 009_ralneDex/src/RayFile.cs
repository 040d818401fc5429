/*
 * Inserts a ray light source into the active Inventor assembly as a component copied from a
 * template file, and tags it with attributes that hold the ray data. CreateLghtSource runs the
 * whole sequence: it opens the template hidden, derives a target file name, saves a copy only if
 * that file is absent, closes the template, places the copy with the given matrix, and then writes
 * the attributes. The private randomize helper builds lists of random integers and takes no part
 * in that sequence.
 */
namespace ralneDex
{
    public class RayFile
    {
        public RayFile()
        {
        }

        public Inventor.ComponentOccurrence CreateLghtSource(string name, string path, string _templateFileName, Inventor.Matrix matrix)
        {
            // The template is opened invisibly (the second argument is false), so no extra window
            // appears while the copy is made.
            Inventor.Document kopie = FX64_Utility.InvApp.Documents.Open(_templateFileName, false);
            string dName = "";
            // createCurrentOccurrenceName fills dName with the target path. When it returns false,
            // nothing is placed and the caller gets null.
            if (!FX64_Utility.createCurrentOccurrenceName(_templateFileName, name, ref dName))
            {
                return null!;
            }

            // An existing file with that name is reused as it is, so repeated calls with the same
            // name place the same file again instead of copying the template anew.
            if (!System.IO.File.Exists(dName))
            {
                try
                {
                    // SilentOperation suppresses Inventor dialogs during SaveAs, and the finally
                    // block restores it even when saving fails.
                    FX64_Utility.InvApp.SilentOperation = true;
                    kopie.SaveAs(dName, false);
                }
                catch (System.Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    System.Windows.Forms.MessageBox.Show(Lang.Tr("Error creating File ") + dName, "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return null!;
                }
                finally
                {
                    FX64_Utility.InvApp.SilentOperation = false;
                }
            }
            kopie.Close(true);

            // The active document must be an assembly, otherwise this cast throws.
            Inventor.ComponentOccurrence occ = ((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).ComponentDefinition.Occurrences.Add(dName, matrix);
            Inventor.AttributeSet attSet = null!;
            //Checke, ob Attribute schon existieren
            if (occ.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
            {
                attSet = occ.AttributeSets["FX64_Optic_Attributes"];
            }
            else
            {
                attSet = occ.AttributeSets.Add("FX64_Optic_Attributes", false);
            }
            if (attSet != null)
            {
                // A new GUID is written on every call, so each placed occurrence gets its own
                // identifier even when several share one file.
                occ.SetAttribute("FX64_LightSource_GUID", System.Guid.NewGuid().ToString(), Inventor.ValueTypeEnum.kStringType);
                occ.SetAttribute("Ray_FilePath", path, Inventor.ValueTypeEnum.kStringType);
                occ.SetAttribute("FX64_LightSource_Type", "Ray", Inventor.ValueTypeEnum.kStringType);
                occ.SetAttribute("FX64_Type", "RayLightSource", Inventor.ValueTypeEnum.kStringType);
                // The whole file at path is read into memory and stored on the occurrence. A
                // missing or unreadable file throws here, after the occurrence has already been
                // added to the assembly.
                byte[] bytes = System.IO.File.ReadAllBytes(path);
                occ.SetAttribute("Ray_Data", bytes, Inventor.ValueTypeEnum.kByteArrayType);
            }

            return occ;
        }


        private System.Collections.Generic.List<int> randomize(int count, int lowest, int highest, bool bUnique)
        {
            var r = new System.Random();
            System.Collections.Generic.List<int> collection = new System.Collections.Generic.List<int>();
            int num;
            while (collection.Count < count)
            {
                // NextDouble lies in [0, 1), so the scaled value lies in [lowest, highest).
                // Convert.ToInt32 rounds to the nearest integer, which makes both ends reachable:
                // with lowest 0 and highest 10, a value of 9.6 becomes 10. With bUnique set,
                // repeated values are skipped and drawing continues until count distinct values
                // exist.
                num = System.Convert.ToInt32(r.NextDouble() * (highest - lowest) + lowest);
                if (!bUnique || !collection.Contains(num))
                {
                    collection.Add(num);
                }
            }
            return collection;
        }


    }
}
