/*
 * An int-valued dictionary that XmlSerializer can read and write, stored as item elements each
 * holding a key element and a value element. Each key and value is written by its own
 * XmlSerializer, so it appears wrapped in its type's root element. AddOrUpdate and SafeIncrement
 * provide counter-style updates.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace IxmeLio.Gravitas
{
   [XmlRoot("dictionary")]
   public class SerializableIntValuedDictionary<TKey>
         : Dictionary<TKey, int>, IXmlSerializable
   {
      #region Serializble Members
      public void AddOrUpdate(TKey key, int value)
      {
         if (ContainsKey(key))
         {
            this[key] = value;
         }
         else
         {
            Add(key, value);
         }
      }
      /// <summary>
      /// A missing key starts at 1.
      /// </summary>
      public void SafeIncrement(TKey key)
      {
         if (ContainsKey(key))
         {
            this[key]++;
         }
         else
         {
            this[key] = 1;
         }
      }
      public XmlSchema GetSchema()
      {
         return null;
      }

      /// <summary>
      /// The wrapper element is consumed here, while WriteXml writes only its contents, as
      /// IXmlSerializable expects. An empty wrapper yields no entries. Add throws on a duplicate
      /// key, and entries already present are kept.
      /// </summary>
      public void ReadXml(XmlReader reader)
      {
         XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
         XmlSerializer valueSerializer = new XmlSerializer(typeof(int));

         bool wasEmpty = reader.IsEmptyElement;
         reader.Read();

         if (wasEmpty)
            return;

         while (reader.NodeType != XmlNodeType.EndElement)
         {
            reader.ReadStartElement("item");

            reader.ReadStartElement("key");
            TKey key = (TKey)keySerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadStartElement("value");
            int value = (int)valueSerializer.Deserialize(reader);
            reader.ReadEndElement();

            this.Add(key, value);

            reader.ReadEndElement();
            // Skips whitespace so the loop test sees the next item or the closing tag.
            reader.MoveToContent();
         }
         reader.ReadEndElement();
      }

      public void WriteXml(XmlWriter writer)
      {
         XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
         XmlSerializer valueSerializer = new XmlSerializer(typeof(int));

         foreach (TKey key in this.Keys)
         {
            writer.WriteStartElement("item");

            writer.WriteStartElement("key");
            keySerializer.Serialize(writer, key);
            writer.WriteEndElement();

            writer.WriteStartElement("value");
            int value = this[key];
            valueSerializer.Serialize(writer, value);
            writer.WriteEndElement();
            writer.WriteEndElement();
         }
      }
      #endregion
   }
}
