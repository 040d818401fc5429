/*
 * Converts objects to and from XML files and byte arrays. The XML pair uses an XmlSerializer built
 * for the generic type. The byte-array pair uses BinaryFormatter with FX64_SerializationBinder,
 * and falls back to FX64_ReflectionJson when binary writing throws. Reading checks for the JSON
 * header before trying BinaryFormatter, so both encodings go through one entry point. Failures
 * caught here end in a default or null result, a log entry or a message box instead of an
 * exception.
 */
using System.Runtime.Serialization.Formatters.Binary;

namespace ralneDex
{
    public static class FX64_Serialization
    {
        /// <summary>
        /// Deserializes the whole file at filePath as T. Any exception, such as a missing file or
        /// XML that does not match T, is swallowed without logging, and the caller gets default(T),
        /// which is null for reference types.
        /// </summary>
        public static T readXML<T>(string filePath)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new(typeof(T));
                System.IO.TextReader? read = new System.IO.StreamReader(filePath);
                T? obj = (T?)serializer.Deserialize(read);
                read.Close();
                return obj!;
            }
            catch
            {
                return default!;
            }

        }

        /// <summary>
        /// Overwrites filePath with instance serialized as XML, and StreamWriter creates the file
        /// if it is absent. Errors are logged and shown in a message box instead of being thrown,
        /// so the caller cannot tell whether the write succeeded.
        /// </summary>
        public static void writeXML<T>(T instance, string filePath)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new(typeof(T));
                System.IO.TextWriter? write = new System.IO.StreamWriter(filePath);
                serializer.Serialize(write, instance);
                write.Close();
            }
            catch (System.Exception e)
            {
                FX64_Utility.LogException(e);
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }

        }

        public static byte[] writeByteArray<T>(T objectToSerialize)
        {
            using (System.IO.MemoryStream ms = new())
            {
                try
                {
                    var bf = new BinaryFormatter();
                    bf.Binder = new Classes.Serialization.FX64_SerializationBinder();
                    bf.Serialize(ms, objectToSerialize!);
                    return ms.ToArray();
                }
                catch (System.Exception ecx)
                {
                    // When binary serialization throws, the exception is logged and the object is
                    // encoded with FX64_ReflectionJson instead. If that also fails, the result is
                    // null.
                    FX64_Utility.LogException(ecx);
                    try
                    {
                        return Classes.Serialization.FX64_ReflectionJson.Write(objectToSerialize!);
                    }
                    catch
                    {
                        FX64_Utility.Log("Exception in FX64_Serialization > writeByteArray");
                        return null!;
                    }
                }
                finally
                {
                    ms.Close();
                }
            }
        }

        public static T readByteArray<T>(byte[] source)
        {
            // A null array yields default(T) rather than an exception.
            if (source == null)
            {
                return default!;
            }

            // JSON-encoded data is detected before any BinaryFormatter attempt. A failing JSON
            // read returns default(T) and does not fall through to the binary path.
            if (Classes.Serialization.FX64_ReflectionJson.HasHeader(source))
            {
                try
                {
                    return Classes.Serialization.FX64_ReflectionJson.Read<T>(source);
                }
                catch
                {
                    FX64_Utility.Log("Exception in FX64_Serialization > readByteArray (json)");
                    return default!;
                }
            }

            using (System.IO.MemoryStream ms = new(source))
            {
                try
                {
                    var bf = new BinaryFormatter();
                    // Simple assembly style does not require the stored assembly identity to match
                    // exactly when the type is resolved.
                    bf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                    bf.Binder = new Classes.Serialization.FX64_SerializationBinder();
                    // The cast throws when the stored object is not a T. That exception is also
                    // caught below and turned into default(T).
                    return (T)bf.Deserialize(ms)!;
                }
                catch (System.Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    FX64_Utility.Log("Exception in FX64_Serialization > readByteArray");
                    return default!;
                }
                finally
                {
                    ms.Close();
                }
            }
        }

    }
}
