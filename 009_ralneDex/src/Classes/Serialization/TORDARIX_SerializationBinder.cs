/*
 * Redirects type lookups during deserialization: when the recorded assembly name contains
 * "iLLumina", the type is resolved in the currently executing assembly instead of the named one.
 */
using System;
using System.Linq;

namespace ralneDex.Classes.Serialization
{
    internal class TORDARIX_SerializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (assemblyName.Contains("iLLumina"))
            {
                assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            }

            return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
        }
    }

}
