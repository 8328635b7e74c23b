using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes objects as XML with a plain XmlSerializer: from text (the data files under
/// Resources) and from files (the saves under GameData.DocumentDirectory()).
/// </summary>
public static class XMLSerializer
{
	/// <summary>
	/// Reads an object from XML text, e.g. TextAsset.text. Text that does not parse throws.
	/// </summary>
	public static T DeserializeObject2<T>(string xmlText)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(xmlText.TrimStart('\uFEFF')))
		{
			return (T)serializer.Deserialize(reader);
		}
	}

	/// <summary>
	/// Reads an object from the file at path. A missing or unreadable file gives default(T), e.g.
	/// null, which QuestSystem treats as a save to recover. The flags are passed by the callers
	/// (always true) but select nothing here.
	/// </summary>
	public static T DeserializeObject<T>(string path, bool isSaveFile, bool reserved = true)
	{
		if (!File.Exists(path))
		{
			return default(T);
		}
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (FileStream stream = File.OpenRead(path))
			{
				return (T)serializer.Deserialize(stream);
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("XMLSerializer: cannot read " + path + ": " + e.Message);
			return default(T);
		}
	}

	/// <summary>
	/// Writes obj to the file at path as UTF-8 XML, replacing the file. The XML is built in memory
	/// first, so a failure while serializing leaves the old file as it was. The flag is true for
	/// the player's saves and false for the editor tools' resource files; it selects nothing here.
	/// </summary>
	public static void SerializeObject<T>(T obj, string path, bool isSaveFile)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (MemoryStream stream = new MemoryStream())
		{
			using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
			{
				serializer.Serialize(writer, obj);
			}
			File.WriteAllBytes(path, stream.ToArray());
		}
	}
}
