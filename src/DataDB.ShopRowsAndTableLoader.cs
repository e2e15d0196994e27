/*
 * Defines shop, price and event-reward row types and the generic XMLSerializer that turns a text
 * asset into a list of T. The row types expose public fields plus write-only XML_ properties that
 * convert raw column text, mostly string keys to int IDs through KeyChain.StringKeyToIntKey. The
 * serializer first indexes T's public properties by name, then loads and parses the asset, picks
 * the record element name under the root and hands the node and that name to Serialize.
 * SetProperty is the conversion step that writes one string value into one property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// =============================================================================
// Data
// =============================================================================

public class Data_GameItemPrice
{
	public int ID;
	public int Count;
	public int Currency_Coin;
	public int Currency_Crystal;
	
	/// <summary>
	/// Write-only setters hold the conversion for each column; the public fields are what callers
	/// read.
	/// </summary>
	public string XML_u_id		{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_count		{ set { Count = value; } }
	public int XML_CURRENCY_COIN		{ set { Currency_Coin = value; } }
	public int XML_CURRENCY_CRYSTAL		{ set { Currency_Crystal = value; } }
}

public class Data_ShopDisplay
{
	public int ID;
	public string VisualResource;
	public int NameTextID;
	public int DescriptionTextID;
	public Shop_Tab_Type Category;
	public int Priority;
	
	public bool IsIAP;
	public int IAP_ID;
	
	public bool IsOneTime;
	public int GameItemID;

	public LocationType Location;
	
	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_visualResource	{ set { VisualResource = value; } }
	public string XML_nameText			{ set { NameTextID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_descriptionText	{ set { DescriptionTextID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// Enum.Parse is case-sensitive here and throws on a name that is not a Shop_Tab_Type member,
	/// so the category text must match an enum name exactly.
	/// </summary>
	public string XML_category			{ set { Category = (Shop_Tab_Type)Enum.Parse(typeof(Shop_Tab_Type),value); } }
	public int XML_priority				{ set { Priority = value; } }
	public bool XML_isIAP				{ set { IsIAP = value; } }
	public string XML_IAP_id			{ set { IAP_ID = KeyChain.StringKeyToIntKey(value); } }
	public bool XML_isFlag				{ set { IsOneTime = value; } }
	public string XML_gameItem_id		{ set { GameItemID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// Same exact-name rule as the category: a nation value missing from LocationType throws.
	/// </summary>
	public string XML_nation			{ set { Location = (LocationType)Enum.Parse(typeof(LocationType),value); } }
}

public class Data_EventReward
{
	public int ID;
	public int Count;
	public int Reward_Coin;
	public int Reward_Crystal;

	public string XML_u_id			{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_count			{ set { Count = value; } }
	public int XML_reward_coin		{ set { Reward_Coin = value; } }
	public int XML_reward_crystal	{ set { Reward_Crystal = value; } }
}

// =============================================================================
// Serializer
// =============================================================================

public partial class XMLSerializer<T> where T:new()
{
	/// <summary>
	/// Built once per serializer by InitPropertyList and keyed by the exact property name,
	/// including setter-only XML_ properties.
	/// </summary>
	Dictionary<string, System.Reflection.PropertyInfo> m_Properties;
	List<T> m_ResultObjects;

	public List<T> ResultObjects	{ get { return m_ResultObjects; } }

	public XMLSerializer(string name)
	{
		InitPropertyList();
		
		XMLParser parser = new XMLParser();
		XMLNode xmlTree = null;

		// The flag picks between the encrypted and the plain text loader; both results go through
		// the same parser.
		if (GameConstants.UseEncryptedData)
			xmlTree = parser.Parse(ResourceManager.LoadEncryptedText(name));
		else
			xmlTree = parser.Parse(ResourceManager.LoadText(name));
		
		XMLNode child = null;
		string recordName = string.Empty;

		// 최상위 <NativeData> 노드 저장
		System.Collections.IEnumerable records = xmlTree.Keys;
		// Only the first real top-level key is used: bookkeeping keys _text and _name are skipped
		// and the outer loop breaks after one pass.
		foreach (string record in records)
		{
			if (record == "_text" || record == "_name")
				continue;

			// <NativeData>하위에 <u_row> 또는 <...>가 존재. 이 값이 필요함.
			child = xmlTree.GetNode(record +">0");

			// <u_row>
			System.Collections.IEnumerable items = child.Keys;
			foreach (string item in items)
			{
				// Within that node the first key that is not _text, _name or @version becomes the
				// record element name, such as u_row.
				if (item == "_text" || item == "_name" || item == "@version")
					continue;

				recordName = item;
				break;
			}

			break;
		}

		// 실제 데이터를 클래스화
		Serialize(child, recordName);
	}
	
	void InitPropertyList()
	{
		m_Properties = new Dictionary<string, System.Reflection.PropertyInfo>();
		System.Reflection.PropertyInfo[] properties = typeof(T).GetProperties();
		foreach (System.Reflection.PropertyInfo p in properties)
		{
			m_Properties.Add(p.Name, p);
		}
	}

	/// <summary>
	/// Tries a direct Convert.ChangeType from the string first and falls back to an int parse.
	/// Example: a bool property given "1" fails the direct call, because only "True" or "False"
	/// convert, then int.TryParse yields 1 and ChangeType(1, bool) gives true. A value such as
	/// "abc" for an int property logs two errors and leaves the property unset.
	/// </summary>
	public void SetProperty(T newObject, System.Reflection.PropertyInfo info, string value)
	{
		try
		{
			info.SetValue(newObject, Convert.ChangeType(value, info.PropertyType), null);
		}
		catch
		{
			int convertedValue;
			
			if (!int.TryParse(value, out convertedValue))
			{
				Debug.LogError(newObject.ToString() + "   "  + info.PropertyType.ToString());
				Debug.LogError("Value does not exist. : " + info.Name + "/" + value);
				return;
			}
			
			info.SetValue(newObject, Convert.ChangeType(convertedValue, info.PropertyType), null);
		}
	}
}
