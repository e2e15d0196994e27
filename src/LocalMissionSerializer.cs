using System.Collections.Generic;

/// <summary>
/// Counterpart of LocalProgressSerializer for the mission record. Construction makes a new
/// KeyValueManager.MissionStorage, which Serialize then fills. The counters go in AccumulatedData
/// through XMLMissionAccumulatedDataSerializer; each mission status is one Item of three
/// tab-separated fields: the mission key, IsCleared, IsGameCenterSynced.
/// </summary>
public class LocalMissionSerializer : LocalXMLSerializer
{
	public LocalMissionSerializer()
	{
		KeyValueManager.CreateMissionStorage(KeyValueVersion.Version1);
		Init(KeyValueManager.MissionStorage);
	}

	public override string ObjectToXML()
	{
		XMLMissionAccumulatedDataSerializer accumulatedDataSerializer = new XMLMissionAccumulatedDataSerializer();
		accumulatedDataSerializer.Init(KeyValueManager.MissionStorage.AccumulatedData);

		string xmlString =
			"<DATA " +
				"version=\"" + (int)KeyValueManager.MissionStorage.Version + "\"" +
			">\n";

		xmlString += "\t<AccumulatedData>\n";
		xmlString += accumulatedDataSerializer.ObjectToXML();
		xmlString += "\t</AccumulatedData>\n";

		xmlString += "\t<MissionStatusList>\n";
		foreach (KeyValuePair<int, MissionStatus> pair in KeyValueManager.MissionStorage.MissionStatusList)
		{
			xmlString +=
				"\t\t<Item>" +
				KeyChain.IntKeyToStringKey(pair.Value.ID) + "\t" +
				pair.Value.IsCleared.ToString() + "\t" +
				pair.Value.IsGameCenterSynced.ToString() +
				"</Item>\n";
		}
		xmlString += "\t</MissionStatusList>\n";
		xmlString += "</DATA>";
		return xmlString;
	}

	public override void ProcessList(string key, XMLNodeList itemNodeList)
	{
		// A list that is absent from the XML leaves storage unchanged.
		if (itemNodeList == null)
			return;

		switch (key)
		{
		case "MissionStatusList":
			foreach (XMLNode itemNode in itemNodeList)
			{
				string[] strs = itemNode.GetValue("_text").Split('\t');
				MissionStatus status = new MissionStatus(KeyChain.StringKeyToIntKey(strs[0]), bool.Parse(strs[1]), bool.Parse(strs[2]));
				KeyValueManager.MissionStorage.MissionStatusList.Add(status.ID, status);
			}
			break;
		}
	}

	public override void ProcessData(string key, XMLNode node)
	{
		switch (key)
		{
		case "AccumulatedData":
			XMLMissionAccumulatedDataSerializer accumulatedDataSerializer = new XMLMissionAccumulatedDataSerializer();
			accumulatedDataSerializer.Init(KeyValueManager.MissionStorage.AccumulatedData);
			accumulatedDataSerializer.Serialize(node);
			break;
		}
	}
}
