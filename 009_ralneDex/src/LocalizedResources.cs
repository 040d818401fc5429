/*
 * A ResourceManager whose GetString uses German resources when Lang.Code is "de". For any other
 * code, it passes the invariant-culture string through Lang.Tr.
 */
using System.Text;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace ralneDex
{
    public class LocalizedResources : ResourceManager
    {
        public LocalizedResources(string baseName, Assembly assembly) : base(baseName, assembly) { }

        public override string GetString(string name)
        {

            if(Lang.Code == "de")
            {
                return base.GetString(name, CultureInfo.GetCultureInfo("de-DE"));

            } else
            {
                return Lang.Tr(base.GetString(name, CultureInfo.InvariantCulture));

            }

        }
    }
}
