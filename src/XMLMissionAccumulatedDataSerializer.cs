/*
 * Writes the mission accumulated data as XML fragments and reads its two count collections back.
 * ObjectToXML emits one element per reflected field, skipping Version and any field ending in List
 * or Data. It then writes SkillUseCountList and KillCountList as Item elements holding a
 * tab-separated string key and count. ProcessList parses those items back into the same
 * collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMLMissionAccumulatedDataSerializer : XMLNodeSerializer {
	public override string ObjectToXML(){
		string total = string.Empty;

		foreach(KeyValuePair<string, System.Reflection.FieldInfo> pair in m_Fields){
			if (pair.Key == "Version" || pair.Key.EndsWith("List") || pair.Key.EndsWith("Data")){
				continue;
			}
			
			total = total + "\t\t<" + pair.Key + ">" + pair.Value.GetValue(KeyValueManager.MissionStorage.AccumulatedData).ToString() + "</" + pair.Key + ">\n";
		}
		
		total += "\t\t<SkillUseCountList>\n";
		foreach (KeyValuePair<int, int> pair in KeyValueManager.MissionStorage.AccumulatedData.SkillUseCountList) {
			// Example: key 5 with count 3 becomes an Item holding the string form of 5, a tab,
			// then 3.
			total = total + "\t\t\t<Item>" + KeyChain.IntKeyToStringKey(pair.Key) + "\t" + pair.Value + "</Item>\n";
		}
		total += "\t\t</SkillUseCountList>\n";
		
		total += "\t\t<KillCountList>\n";
		foreach (KeyValuePair<int, int> pair in KeyValueManager.MissionStorage.AccumulatedData.KillCountList) {
			total = total + "\t\t\t<Item>" + KeyChain.IntKeyToStringKey(pair.Key) + "\t" + pair.Value + "</Item>\n";
		}
		total += "\t\t</KillCountList>\n";
		
		return total;
	}

	public override void ProcessList (string key, XMLNodeList itemNodeList){
		if (itemNodeList == null){
			return;
		}
		
		switch(key){
			case "SkillUseCountList":
				foreach (XMLNode node in itemNodeList) {
					string[] strs = node.GetValue("_text").Split('\t');

					// Items that do not split into exactly two fields are skipped.
					if (strs.Length != 2){
						continue;
					}

					KeyValueManager.MissionStorage.AccumulatedData.SkillUseCountList.Add(KeyChain.StringKeyToIntKey(strs[0]), int.Parse(strs[1]));
				}
				break;
			case "KillCountList":
				foreach (XMLNode node in itemNodeList) {
					string[] strs = node.GetValue("_text").Split('\t');

					if (strs.Length != 2){
						continue;
					}

					KeyValueManager.MissionStorage.AccumulatedData.KillCountList.Add(KeyChain.StringKeyToIntKey(strs[0]), int.Parse(strs[1]));
				}
				break;
		}
	}

	/// <summary>
	/// Single data nodes are ignored, so fields ending in Data are neither written nor loaded by
	/// this serializer.
	/// </summary>
	public override void ProcessData (string key, XMLNode node){
	}
}
