using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Gamble Profile (row of "Data_GambleProfile"; one slot of the wheel)
// =============================================================================

public class Data_GambleProfile
{
	public int ID;
	/// <summary>
	/// Slot position on the wheel, 0 upwards.
	/// </summary>
	public int Place;
	public float Ratio;
	public string Icon;
	/// <summary>
	/// The currency or item won, and how many.
	/// </summary>
	public int ResultID;
	public int Result_Amount;
	public WantedType Wanted;
	public string ResultFlurryName;

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_place				{ set { Place = value; } }
	public float XML_ratio				{ set { Ratio = value; } }
	public string XML_icon				{ set { Icon = value; } }
	public string XML_result_id			{ set { ResultID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_result_amount		{ set { Result_Amount = value; } }
	public string XML_wanted			{ set { Wanted = (WantedType)Enum.Parse(typeof(WantedType), value); } }
	public string XML_resultFlurryName	{ set { ResultFlurryName = value; } }
}
