/*
 * Saves and loads objects as XML files and as binary byte arrays, using XmlSerializer for files
 * and BinaryFormatter for bytes. Every public method catches its own exceptions: the XML reader
 * and both byte methods return default or null on failure, and the XML writer shows a message box.
 * Binary reads go through a binder that turns each serialized type name into a Type and checks it
 * against an allow-list before deserializing.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;

namespace GeometryDefinitions
{
    public class XML
    {
        /// <summary>
        /// The type must be one XmlSerializer can handle. Any failure, such as a missing file or
        /// malformed XML, returns default(T), so a null result cannot tell an error apart from a
        /// stored null.
        /// </summary>
        public static T readXML<T>(string filePath)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(T));
                TextReader fs = new StreamReader(filePath);
                T ret = (T)ser.Deserialize(fs);
                fs.Close();
                return ret;
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// The file at filePath is created or overwritten. Errors are shown to the user with their
        /// stack trace rather than thrown, so callers cannot detect failure.
        /// </summary>
        public static void writeXML<T>(T instance, string filePath)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(T));
                TextWriter fs = new StreamWriter(filePath);
                ser.Serialize(fs, instance);
                fs.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns null if serialization throws, for example when the object graph contains a type
        /// not marked serializable.
        /// </summary>
        public static byte[] writeByteArray<T>(T objectToSerialize)
        {
            using (var ms = new MemoryStream())
            {
                try
                {
                    BinaryFormatter serializer = new BinaryFormatter() { Binder = new FX64_SerializationBinder() }; ;
                    serializer.Serialize(ms, objectToSerialize);
                    return ms.ToArray();
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A null source, an unknown or disallowed type, or a cast failure all yield default(T).
        /// </summary>
        public static T readByteArray<T>(byte[] source)
        {
            if (source == null)
            {
                return default(T);
            }

            using (var ms = new MemoryStream(source))
            {
                try
                {
                    return (T)new BinaryFormatter() { AssemblyFormat = FormatterAssemblyStyle.Simple, Binder = new FX64_SerializationBinder() }.Deserialize(ms);
                }
                catch
                {
                    return default(T);
                }
            }
        }
    }

    internal class FX64_SerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Throws SerializationException when the name does not resolve to a type or the type fails
        /// IsAllowedType, which aborts the whole Deserialize call.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (assemblyName.Contains("GeometryDefinitions"))
            {
                assemblyName = System.Reflection.Assembly.GetAssembly(typeof(Assembly)).FullName;
            }
            Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            if (type == null || !IsAllowedType(type))
                throw new SerializationException("Type not allowed: " + typeName);
            return type;
        }

        /// <summary>
        /// Example: List&lt;int[]&gt; checks the argument int[], whose element int passes as a
        /// core-library primitive. List&lt;int&gt; itself then passes as a core-library type in
        /// System.Collections.Generic.
        /// </summary>
        private static bool IsAllowedType(Type type)
        {
            if (type.IsArray)
                return IsAllowedType(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (type.IsGenericType)
                foreach (Type arg in type.GetGenericArguments())
                    if (!IsAllowedType(arg))
                        return false;
            // Types from this assembly are accepted without the namespace checks below.
            if (type.Assembly == System.Reflection.Assembly.GetExecutingAssembly())
                return true;
            // Any other assembly is rejected, as is any type implementing IObjectReference.
            if (type.Assembly != typeof(object).Assembly || typeof(IObjectReference).IsAssignableFrom(type))
                return false;
            string ns = type.Namespace ?? string.Empty;
            return type.IsPrimitive || type.IsEnum || ns == "System" || ns.StartsWith("System.Collections");
        }
    }
}
