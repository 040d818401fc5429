using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Windows.Forms;



namespace GalraNo
{
    public static class TORDARIX_Serialization
    {
        /// <summary>
        /// Load file as objekt of type 
        /// </summary>
        /// <typeparam name="T">Class to convert to</typeparam>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static T readXML<T>(string filePath)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                TextReader textReader = new StreamReader(filePath);
                T instance = (T)serializer.Deserialize(textReader);
                textReader.Close();
                return instance;

            } catch (Exception)
            {
                // A missing or unreadable file returns default(T) rather than throwing.
                return default(T);
            }
        }


        /// <summary>
        /// Serialize a simple object to an xml-file
        /// </summary>
        /// <typeparam name="T">Type of objekt to store</typeparam>
        /// <param name="instance">Objekt to store</param>
        /// <param name="filePath">Filepath to use for storage</param>
        public static void writeXML<T>(T instance, string filePath)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                TextWriter textWriter = new  StreamWriter(filePath);
                serializer.Serialize(textWriter, instance);
                textWriter.Close();
            } catch (Exception e)
            {
                // Errors are shown to the user and not rethrown; the caller cannot tell the write
                // failed.
                MessageBox.Show(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Serialize object to a byte array
        /// </summary>
        /// <typeparam name="T">Class to serialize</typeparam>
        /// <param name="objectToSerialize">Values to serialize</param>
        /// <returns>Byte[]-Array ready to store</returns>
        public static byte[] writeByteArray<T>(T objectToSerialize)
        {
            using (var stream = new MemoryStream())
            {
                try
                {

                   BinaryFormatter bFormatter = new BinaryFormatter();
                   bFormatter.Binder = new TORDARIX_SerializationBinder();
                    bFormatter.Serialize(stream, objectToSerialize);
                    

                    return stream.ToArray();

                } catch
                {
                    // Null signals failure, for example a type that cannot be serialized.
                    return null;
                } finally
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Load byte-Array 
        /// </summary>
        /// <typeparam name="T">Type of Objekt</typeparam>
        /// <param name="source">byteArray to convert</param>
        /// <returns>Created Objekt als Type</returns>
        public static T readByteArray<T>(byte[] source)
        {
            using (var stream= new MemoryStream(source))
            {
                try
                {
                    BinaryFormatter bFormatter = new BinaryFormatter();
                    bFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                    // The binder restricts which types the stream may create. Any rejection ends
                    // in the catch and returns default(T).
                    bFormatter.Binder = new TORDARIX_SerializationBinder();
                    
                    return (T)bFormatter.Deserialize(stream);

                }
                catch
                {
                    return default(T);
                } finally
                {
                    stream.Close();
                }
            }
        }


    }

    public class TORDARIX_SerializationBinder : SerializationBinder
    {

        /// <summary>
        /// Overide to have forward compatibility
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public override Type BindToType(string assemblyName, string typeName)
        {
            
            string originalAssemblyName = assemblyName;

            // resolve the type in the executing assembly
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

            Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            if (type == null)
                type = Type.GetType(string.Format("{0}, {1}", typeName, originalAssemblyName));
            // Unresolvable or disallowed types throw, which stops deserialization of the whole
            // stream.
            if (type == null || !IsAllowedType(type))
                throw new SerializationException("Type not allowed: " + typeName);
            return type;

        }

        private static bool IsAllowedType(Type type)
        {
            // An array is allowed only if its element type is allowed.
            if (type.IsArray)
                return IsAllowedType(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            // Each generic argument must pass, and the generic type itself is checked below.
            if (type.IsGenericType)
                foreach (Type arg in type.GetGenericArguments())
                    if (!IsAllowedType(arg))
                        return false;
            if (type.Assembly == System.Reflection.Assembly.GetExecutingAssembly())
                return true;
            // Outside this assembly, only core-library types are accepted, and never ones
            // implementing IObjectReference.
            if (type.Assembly != typeof(object).Assembly || typeof(IObjectReference).IsAssignableFrom(type))
                return false;
            string ns = type.Namespace ?? string.Empty;
            // StartsWith also admits System.Collections.Generic and any other System.Collections.*
            // namespace.
            return type.IsPrimitive || type.IsEnum || ns == "System" || ns.StartsWith("System.Collections");
        }
    }




    /// <summary>
    /// Interface for a Form with settings 
    /// </summary>
    public interface TORDARIX_IFormWithSettings
    {
        void SaveSettings();
        void LoadSettings();

    }

   /// <summary>
   /// Interface for all user-controls to support on-the-fly-localization
   /// </summary>
    public interface TORDARIX_ILocalizable
    {
        void InitializeLanguage();
    }

}
