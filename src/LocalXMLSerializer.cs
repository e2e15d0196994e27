using System.IO;
using UnityEngine;

/// <summary>
/// Saves a storage record to a file under Application.persistentDataPath and reads it back:
/// UserData for progress, MissionData for missions, ".xml" as plain text or, with UseEncrypt,
/// ".bytes" holding the RC4StringEncoder bytes written out by StringEncoder as a string of binary
/// digits. Deserialize writes ObjectToXML's text; Serialize fills the storage from the file's DATA
/// element, and does nothing when the file is absent.
/// </summary>
public abstract class LocalXMLSerializer : XMLNodeSerializer, IKeyValueSerializer
{
	public bool UseEncrypt = false;

	/// <summary>
	/// Put before the file name, e.g. "Enc" for the merged files.
	/// </summary>
	protected string m_FilePrefix = string.Empty;

	public void Serialize()
	{
		string path = GetFilePath();
		if (File.Exists(path) == false)
			return;

		string xmlText = null;
		if (UseEncrypt)
		{
			RC4StringEncoder encoder = new RC4StringEncoder();
			xmlText = encoder.DecryptString(StringEncoder.BinaryStringToByte(File.ReadAllText(path)));
		}
		else
		{
			xmlText = File.ReadAllText(path);
		}

		XMLParser parser = new XMLParser();
		Serialize(parser.Parse(xmlText).GetNode("DATA>0"));
	}

	public void Deserialize()
	{
		string xmlText = ObjectToXML();

		if (UseEncrypt)
		{
			RC4StringEncoder encoder = new RC4StringEncoder();
			File.WriteAllText(GetFilePath(), StringEncoder.ByteToBinaryString(encoder.EncryptString(xmlText)));
		}
		else
		{
			File.WriteAllText(GetFilePath(), xmlText);
		}
	}

	string GetFilePath()
	{
		string fileName = string.Empty;
		switch (((IKeyValueStorage)m_Target).Type)
		{
		case KeyValueType.Progress:	fileName = "UserData";		break;
		case KeyValueType.Mission:	fileName = "MissionData";	break;
		}

		return Application.persistentDataPath + "/" + m_FilePrefix + fileName + (UseEncrypt ? ".bytes" : ".xml");
	}
}
