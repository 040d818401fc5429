using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ralneDex.Classes.Serialization
{
    /// <summary>
    /// A dictionary that the XML serializer can write and read (the simulation results, the beams'
    /// sub-ray spectra): each entry an "item" element with a "key" and a "value" element. The
    /// binary formatter writes it as the dictionary it is.
    /// </summary>
    [Serializable()]
    [XmlRoot("dictionary")]
    public class FX64_SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public FX64_SerializableDictionary()
        {
        }

        /// <summary>
        /// The binary formatter uses this constructor to rebuild the dictionary from its serialized
        /// entries.
        /// </summary>
        protected FX64_SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public XmlSchema GetSchema()
        {
            // No schema is supplied, which IXmlSerializable allows.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            // An empty <dictionary/> has no end tag. After one Read the reader is already past it,
            // and nothing more may be consumed.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty) return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Whitespace and other non-element nodes between items are stepped over.
                if (reader.NodeType != XmlNodeType.Element) { reader.Read(); continue; }
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // The indexer is used, so a key that appears twice keeps its last value instead of
                // throwing.
                this[key] = value;
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            // This consumes the closing dictionary tag and leaves the reader on the node after
            // this element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            // Only the item elements are written here. The enclosing dictionary element is written
            // by the caller of WriteXml.
            foreach (KeyValuePair<TKey, TValue> entry in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, entry.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, entry.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
