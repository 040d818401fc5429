/*
 * Writes an add-in manifest XML file from four command-line arguments: the output path, a display
 * name, a class id and an assembly path. The arguments go in as text into a fixed element layout.
 * The class id fills both ClassId and ClientId, and the display name fills both DisplayName and
 * Description. The built string is then written to the path in one call.
 */
using System;
using System.IO;
using System.Text;


namespace RegistryFreeAddin
{
    class RegistryFreeAddin
    {
        static void Main(string[] args)
        {
            // Any other argument count exits silently without creating a folder or file.
            if (args.Length != 4)
                return;

            string addinFilePath = args[0], addinDisplayName = args[1], addinClassId = args[2], addinAssemblyPath = args[3];

            // Creates the target folder first so the final write does not fail on a missing
            // directory; CreateDirectory also builds any missing parent folders.
            if (!Directory.Exists(Path.GetDirectoryName(addinFilePath)))
                Directory.CreateDirectory(Path.GetDirectoryName(addinFilePath));

            StringBuilder builder = new StringBuilder();

            builder.Append(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            builder.Append(Environment.NewLine);
            builder.Append(@"<Addin Type=""Standard"">");
            builder.Append(Environment.NewLine);
            builder.Append(@"<ClassId>");
            builder.Append(addinClassId);
            builder.Append("</ClassId>");
            builder.Append(Environment.NewLine);
            builder.Append(@"<ClientId>");
            builder.Append(addinClassId);
            builder.Append("</ClientId>");
            builder.Append(Environment.NewLine);
            builder.Append(@"<DisplayName>");
            builder.Append(addinDisplayName);
            builder.Append("</DisplayName>");
            builder.Append(Environment.NewLine);
            builder.Append(@"<Description>");
            builder.Append(addinDisplayName);
            builder.Append("</Description>");
            builder.Append(Environment.NewLine);
            builder.Append(@"<Assembly>");
            builder.Append(addinAssemblyPath);
            builder.Append("</Assembly>");
            builder.Append(Environment.NewLine);
            // These elements from here on are constant for every run; only the four arguments vary
            // the output.
            builder.Append(@"<Hidden>0</Hidden>");
            builder.Append(Environment.NewLine);
            builder.Append(@"<SupportedSoftwareVersionGreaterThan>15..</SupportedSoftwareVersionGreaterThan>");
            builder.Append(Environment.NewLine);
            builder.Append(@"<LoadOnStartUp>1</LoadOnStartUp>");
            builder.Append(Environment.NewLine);
            builder.Append(@" <UserUnloadable>1</UserUnloadable>");
            builder.Append(Environment.NewLine);
            builder.Append(@"</Addin>");
            builder.Append(Environment.NewLine);

            // Replaces any existing file at this path.
            File.WriteAllText(addinFilePath, builder.ToString());

        }
    }
}
