/*
 * Holds one playable character's profile as integer keys, filled through write-only XML_ string
 * properties that convert raw text with KeyChain.StringKeyToIntKey or Enum.Parse, or store a bool
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class Profile_PC
{		
	public int ID;
	public ObjectGender Gender;
	public int Biography;
	public int Description;
	public int FullName;
	public int ShortName;
    public int GrowthLinkedItemID;
	public int UnlockEpisode;
	public int UnlockedPopupDescTextID;
	public int BuyPopupAvailDescTextID;
	
	public Dictionary<int, Profile_Skin> Skins;
	public Profile_Skin DefaultSkin;
	
	public bool IsMelee;
	
	public Profile_PC()
	{
		// Skins starts empty and DefaultSkin starts null; ProfileDB.Init fills both from the skin
		// table.
		this.Skins = new Dictionary<int, Profile_Skin>();
		this.DefaultSkin = null;
	}
	
	public string XML_u_id
	{
		set{ID = KeyChain.StringKeyToIntKey(value);}
	}
	
	public string XML_gender
	{
		// Enum.Parse throws when the text matches no ObjectGender name.
		set{Gender = (ObjectGender)Enum.Parse(typeof(ObjectGender), value);}
	}
	
	public string XML_biography
	{
		set{Biography = KeyChain.StringKeyToIntKey(value);}
	}

	public string XML_description
	{
		set{Description = KeyChain.StringKeyToIntKey(value);}
	}

	public string XML_fullname
	{
		set{FullName = KeyChain.StringKeyToIntKey(value);}
	}

	public string XML_shortname
	{
		set{ShortName = KeyChain.StringKeyToIntKey(value);}
	}

	public string XML_growth_linked_item
	{
		set{GrowthLinkedItemID = KeyChain.StringKeyToIntKey(value);}
	}

	public bool XML_is_melee
	{
		set{IsMelee = value;}
	}
	
	public string XML_unlockEpisode
	{
		// A null or empty value stores -1 instead of being converted, marking the field as unset;
		// the next two setters follow the same rule.
		set{UnlockEpisode = string.IsNullOrEmpty(value) ? -1 : KeyChain.StringKeyToIntKey(value);}
	}
	
	public string XML_unlockedPopupDesc
	{
		set{UnlockedPopupDescTextID = string.IsNullOrEmpty(value) ? -1 : KeyChain.StringKeyToIntKey(value);}
	}

	public string XML_buyPopupDesc
	{
		set{BuyPopupAvailDescTextID = string.IsNullOrEmpty(value) ? -1 : KeyChain.StringKeyToIntKey(value);}
	}
}
