/*
 * Makes the dictionary readable and writable by XmlSerializer. WriteXml writes an item element for
 * each pair, with key and value elements inside it. ReadXml walks the same layout back in the same
 * order and fills the dictionary.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A dictionary the XmlSerializer can write and read back: each pair is an item element holding a
/// key and a value element.
/// </summary>
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	/// <summary>
	/// Built once for each pair of type arguments and shared by all instances.
	/// </summary>
	private static readonly XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
	private static readonly XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

	public XmlSchema GetSchema()
	{
		return null;
	}

	public void ReadXml(XmlReader reader)
	{
		// Must be read before Read moves past the start tag; an empty element has no end tag to
		// consume.
		bool isEmpty = reader.IsEmptyElement;
		reader.Read();
		if (isEmpty)
		{
			return;
		}

		reader.MoveToContent();
		// Reads items until the wrapper's end tag.
		while (reader.NodeType != XmlNodeType.EndElement)
		{
			reader.ReadStartElement("item");
			reader.ReadStartElement("key");
			TKey key = (TKey)keySerializer.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("value");
			TValue value = (TValue)valueSerializer.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadEndElement();
			reader.MoveToContent();

			// The indexer lets a repeated key overwrite the earlier value instead of throwing.
			this[key] = value;
		}
		// Consumes the wrapper's end tag, leaving the reader after this dictionary.
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces();
		// The empty prefix mapping stops namespace declarations from being written into each key
		// and value.
		noNamespaces.Add(string.Empty, string.Empty);

		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			writer.WriteStartElement("item");
			writer.WriteStartElement("key");
			keySerializer.Serialize(writer, pair.Key, noNamespaces);
			writer.WriteEndElement();
			writer.WriteStartElement("value");
			valueSerializer.Serialize(writer, pair.Value, noNamespaces);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}
}
