/*
 * Converts the progress storage into an XML string and rebuilds its lists from parsed XML nodes.
 * XMLNode is a Hashtable tree whose values are strings, nodes or XMLNodeList arrays, and GetObject
 * walks a '>'-separated path through it. The serializer's constructor creates the version-1
 * progress storage and hands it to Init. ObjectToXML writes the plain fields and then four list
 * sections of tab-separated item lines, and ProcessList parses such item lines back into the
 * storage's collections.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
 
public class XMLNodeList : ArrayList {
	public XMLNodeList() {}
	
	public XMLNode Pop() {
		XMLNode node = null;
		// Takes the last element; on an empty list the index is -1 and the indexer throws.
		node = (XMLNode)this[Count-1];
		Remove(node);
		return node;
	}
	
	public int Push(XMLNode item) {
		Add(item);
		// Returns the count after adding, which is one past the new item's index.
		return Count;
	}
}

public class XMLNode : Hashtable {
    // runtime HashTable for xml data
	public XMLNode() {}
	public XMLNodeList GetNodeList(string path) { return GetObject(path) as XMLNodeList; }
	public XMLNode GetNode(string path) { return GetObject(path) as XMLNode; }
	public string GetValue(string path) { return GetObject(path) as string; }

	/// <summary>
	/// Trace for "GameItemList&gt;0&gt;_text": "GameItemList" finds a list and sets isList, "0" is
	/// parsed as an index into it, and "_text" returns that node's string. A missing key yields
	/// null from the Hashtable and is returned at once.
	/// </summary>
	private object GetObject(string path) {
		string[] paths = path.Split('>');
		XMLNode node = this;
		XMLNodeList nodeList = null;
		bool isList = false;
		
		for(int i = 0; i < paths.Length; ++i) {
			if(isList) {
				node = (XMLNode)nodeList[int.Parse(paths[i])];
				isList = false;
			} else {
				object o = node[paths[i]];								
				// Only list values keep the walk going; any other value, including a nested node,
				// is returned on the spot even if path segments remain.
				if(o is ArrayList) {
					nodeList = (XMLNodeList)o;
					isList = true;
				} else {
					return o; 
				}
			}
		}
		// A path that ends on a list name returns the whole list rather than one element.
		if(isList) {
			return nodeList;
		}
		return node;
	}
}

public class LocalProgressSerializer : LocalXMLSerializer {
	// ----------------------------------------
	// private members
	static Dictionary<string, int> stage_dic = null;
	// ----------------------------------------
	// constructor
	public LocalProgressSerializer() {
		KeyValueManager.CreateProgressStorage(KeyValueVersion.Version1);
		Init(KeyValueManager.ProgressStorage);
	}

	// ========================================
	// public methods
	// ========================================
	public override string ObjectToXML() {
		// The version goes into an attribute as its integer value, so the Version field is skipped
		// in the loop below.
		string xmlString = 
			"<DATA " +
				"version=\"" + (int)KeyValueManager.ProgressStorage.Version + "\"" +
			">\n";
		
		foreach(KeyValuePair<string, FieldInfo> fP in m_Fields) {
			// Fields whose names end in "List" or "Data" are written separately below, so they are
			// skipped here.
			if(fP.Key == "Version" || fP.Key.EndsWith("List") || fP.Key.EndsWith("Data")) continue;
			xmlString += 
				"\t<" + fP.Key + ">" +
				fP.Value.GetValue(KeyValueManager.ProgressStorage).ToString() +
				"</" + fP.Key + ">\n";
		}
		xmlString += "\t<GameItemList>\n";
		foreach(KeyValuePair<int, GameItem> pair in KeyValueManager.ProgressStorage.GameItemList) 
			xmlString += "\t\t<Item>" + pair.Value.ToString() + "</Item>\n";
		xmlString += "\t</GameItemList>\n";
		xmlString += "\t<EpisodeStatusList>\n";
		foreach(KeyValuePair<int, EpisodeStatus> pair in KeyValueManager.ProgressStorage.EpisodeStatusList) 
			xmlString += "\t\t<Item>" + pair.Value.ToString() + "</Item>\n";
		xmlString += "\t</EpisodeStatusList>\n";
		xmlString += "\t<StageProgressList>\n";
		foreach(KeyValuePair<int, StageStatus> pair in KeyValueManager.ProgressStorage.StageProgressList)
			xmlString += "\t\t<Item>" + pair.Value.ToString() + "</Item>\n";
		xmlString += "\t</StageProgressList>\n";
		xmlString += "\t<SelectedPlayerCharacterList>\n";
		// Always writes exactly three Item elements: missing slots become empty ones, and entries
		// past the third are not written.
		for(int i=0; i<3; ++i) {
			if(i >= KeyValueManager.ProgressStorage.SelectedPlayerCharacterList.Length) xmlString += "\t\t<Item></Item>\n";
			else xmlString += "\t\t<Item>" + KeyChain.IntKeyToStringKey(KeyValueManager.ProgressStorage.SelectedPlayerCharacterList[i]) + "</Item>\n"; 
		} 
		xmlString += "\t</SelectedPlayerCharacterList>\n";
		xmlString += "</DATA>";
		return xmlString;
	}

	public override void ProcessList(string key, XMLNodeList itemNodeList) {
		// A section with no parsed items leaves the storage unchanged.
		if(itemNodeList == null) return;
		
		switch(key) {
		case "StageProgressList" : 
			foreach(XMLNode itemNode in itemNodeList) {
				StageStatus newItem = new StageStatus(itemNode.GetValue("_text"));
				// Lines with fewer than four tab fields leave StageID at -1 and are dropped; a
				// repeated StageID makes Dictionary.Add throw.
				if(newItem.StageID != -1) KeyValueManager.ProgressStorage.StageProgressList.Add(newItem.StageID, newItem);
			}
			break;
		case "GameItemList" : 
			foreach(XMLNode itemNode in itemNodeList) {
				GameItem newItem = new GameItem(itemNode.GetValue("_text"));
				// Items whose Profile is null are skipped.
				if(newItem.Profile != null) KeyValueManager.ProgressStorage.GameItemList.Add(newItem.ID, newItem);
			}
			break;
		case "SelectedPlayerCharacterList" : 
			int i = 0;
			// Fills slots by position from index 0; more items than the array holds throws.
			foreach(XMLNode itemNode in itemNodeList) KeyValueManager.ProgressStorage.SelectedPlayerCharacterList[i++] = KeyChain.StringKeyToIntKey(itemNode.GetValue("_text"));
			break;
		case "EpisodeStatusList" : 
			foreach(XMLNode itemNode in itemNodeList) 
			{
				EpisodeStatus newItem = new EpisodeStatus(itemNode.GetValue("_text"));
				// Unlike the other lists, every parsed episode is added without a check.
				KeyValueManager.ProgressStorage.EpisodeStatusList.Add(newItem.EpisodeID, newItem);
			}
			break;
		}
	}


	
	public override void ProcessData(string key, XMLNode node) {
		
	}
}
