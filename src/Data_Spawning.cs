using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Spawning (row of "Data_Spawning")
// =============================================================================

public class Data_Spawning
{
	public int ID;
	public int ObjectID;
	public int Amount;
	/// <summary>
	/// CreationID of a Zone row of the stage's Data_StageInit.
	/// </summary>
	public int ZoneName;

	public string XML_u_id			{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_object_id		{ set { ObjectID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_amount			{ set { Amount = value; } }
	public string XML_zone			{ set { ZoneName = KeyChain.StringKeyToIntKey(value); } }
}
