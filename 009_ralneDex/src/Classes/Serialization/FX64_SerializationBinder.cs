using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;

namespace ralneDex.Classes.Serialization
{
    class FX64_SerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Redirect types saved by any version of this program
            // to the executing assembly.
            if (assemblyName.Contains("iLLumina"))
            {
                // The full name carries the version of the running build, so a type saved under
                // any build whose assembly name contains this text binds to the types loaded now.
                assemblyName = Assembly.GetExecutingAssembly().FullName;
            }


            // Type.GetType returns null rather than throwing when the type cannot be found, and a
            // null result leaves the formatter to resolve the type itself.
            return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        }
    }
}
