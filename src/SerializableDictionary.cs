using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A Dictionary that XmlSerializer can write and read. Each pair is written as
/// &lt;item&gt;&lt;key&gt;key as XML&lt;/key&gt;&lt;value&gt;value as XML&lt;/value&gt;&lt;/item&gt;,
/// e.g. &lt;item&gt;&lt;key&gt;&lt;string&gt;a&lt;/string&gt;&lt;/key&gt;&lt;value&gt;&lt;int&gt;3&lt;/int&gt;&lt;/value&gt;&lt;/item&gt;.
/// </summary>
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	public SerializableDictionary()
	{
	}

	public XmlSchema GetSchema()
	{
		return null;
	}

	/// <summary>
	/// Adds the pairs read; a repeated key throws. Leaves the reader after the dictionary's end
	/// element, so the dictionary can be a field of another serialized class.
	/// </summary>
	public void ReadXml(XmlReader reader)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

		reader.MoveToContent();
		bool wasEmpty = reader.IsEmptyElement;
		reader.ReadStartElement();
		if (wasEmpty)
		{
			return;
		}

		while (reader.MoveToContent() != XmlNodeType.EndElement)
		{
			reader.ReadStartElement("item");

			reader.ReadStartElement("key");
			TKey key = (TKey)keySerializer.Deserialize(reader);
			reader.ReadEndElement();

			reader.ReadStartElement("value");
			TValue value = (TValue)valueSerializer.Deserialize(reader);
			reader.ReadEndElement();

			reader.ReadEndElement();
			Add(key, value);
		}
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
		// No xmlns declarations on each key and value element.
		XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces();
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
