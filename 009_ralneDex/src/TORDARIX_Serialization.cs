/*
 * Converts objects to and from XML files and to and from BinaryFormatter byte arrays. None of the
 * four methods throws to its caller. Reading XML returns default(T) on any error. Writing XML
 * shows the exception text in a message box. The byte-array methods write a log line and return
 * null or default(T). Both binary directions attach a TORDARIX_SerializationBinder to the
 * formatter, so type binding goes through the same binder class when writing and when reading.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using ralneDex.Classes.Serialization;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ralneDex
{
    public static class TORDARIX_Serialization
    {

        #region XML

        /// <summary>
        /// Any exception from opening, parsing or casting is swallowed and yields default(T), which
        /// is null for reference types. A caller therefore cannot tell a failed read from a stored
        /// default value.
        /// </summary>
        public static T readXML<T>(String filePath)
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(T));
                TextReader textReader = new StreamReader(filePath);
                T returnValue = (T)deserializer.Deserialize(textReader);
                textReader.Close();
                return returnValue;
            } catch {
                return default(T);
            }
        }

        /// <summary>
        /// StreamWriter creates the file or overwrites it. On failure, the exception text is shown
        /// in a MessageBox and nothing is returned, so the caller gets no signal either way.
        /// </summary>
        public static void writeXML<T>(T instance, String filePath)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(T));
                TextWriter writer = new StreamWriter(filePath);
                ser.Serialize(writer, instance);
                writer.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #endregion

        #region ByteArray

        public static byte[] writeByteArray<T>(T objectToSerialize)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                TORDARIX_SerializationBinder ssb = new TORDARIX_SerializationBinder();
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = ssb; // binder
                try
                {
                    formatter.Serialize(stream, objectToSerialize);
                    // ToArray copies the bytes out before the finally block closes the stream. If
                    // Serialize throws, for example on a type that is not marked serializable, the
                    // method logs and returns null.
                    return stream.ToArray();
                }
                catch
                {
                    TORDARIX_Utility.Log("Exception in TORDARIX_Serialization > writeByteArray");
                    return null;
                }
                finally
                {
                    stream.Close();
                }
            }
        }

        public static T readByteArray<T>(byte[] source)
        {
            // A null source returns default(T) without writing a log line, unlike a failed
            // deserialization.
            if (source == null) return default(T);
            T returnValue;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(source))
                try
                {
                    TORDARIX_SerializationBinder ssb = new TORDARIX_SerializationBinder();
                    BinaryFormatter formatter = new BinaryFormatter()
                    {
                        AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
                        Binder = ssb
                    };
                    // If the stored object is not a T, the cast throws, and the catch turns that
                    // into default(T).
                    returnValue = (T)formatter.Deserialize(memoryStream);
                }
                catch
                {
                    TORDARIX_Utility.Log("Exception in TORDARIX_Serialization > readByteArray");
                    returnValue = default(T);
                }
                finally
                {
                    memoryStream.Close();
                }
            return returnValue;
        }

        #endregion
    }
}
