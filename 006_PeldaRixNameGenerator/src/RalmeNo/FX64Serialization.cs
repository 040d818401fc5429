using System;
using System.Xml.Serialization;
using System.IO;

namespace RalmeNo
{
	public static class FX64Serialization
	{
		/// <summary>
		/// Read XML file content to object
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static T readXML<T>(string filePath)
		{
			// Any failure, such as a missing file or malformed XML, returns default(T), which is
			// null for classes, so callers must check the result.
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				TextReader tReader = new StreamReader(filePath);
				T instance = (T)serializer.Deserialize(tReader);
				tReader.Close();

				return instance;
			} catch (Exception)
			{
				return default(T);
			}
		}

		/// <summary>
		/// Write XML file from object
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="instance"></param>
		/// <param name="filePath"></param>
		public static void writeXML<T>(T instance, string filePath)
		{
			// A failure, such as a missing folder or denied access, reaches the caller as an exception.
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			TextWriter tw = new StreamWriter(filePath);
			serializer.Serialize(tw, instance);
			tw.Close();
		}
	}
}
