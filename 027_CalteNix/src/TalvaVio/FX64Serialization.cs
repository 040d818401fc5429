/*
 * Turns objects of any type into XML files and back with XmlSerializer. Reading gives back the
 * type's default value when the file cannot be read, while writing lets its exceptions reach the
 * caller.
 */
using System.IO;
using System.Windows.Forms;

namespace TalvaVio
{
    public static class TORDARIX_Serialization
    {
        #region properties
        public static T readXML<T>(string filePath)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer xmlReader = new System.Xml.Serialization.XmlSerializer(typeof(T));
                TextReader reader = new StreamReader(filePath);
                T returnInstance = (T)xmlReader.Deserialize(reader);
                reader.Close();
                return returnInstance;
            }
            catch (System.Exception)
            {             
                // A missing file and XML that does not match T both end here, so callers of
                // reference types must check for null.
                return default(T);
            }
        }

        public static void writeXML<T> (T instance, string filePath)
        {
            System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            // This StreamWriter constructor creates the file, or overwrites it if it already
            // exists.
            TextWriter textWriter = new StreamWriter(filePath);
            writer.Serialize(textWriter, instance);
            textWriter.Close();
        }
        #endregion
    }
}
