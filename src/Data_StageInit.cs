using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Stage Init (row of "Data_StageInit")
// =============================================================================

public class Data_StageInit
{
	public int ID;
	public StageCreateType Type;
	/// <summary>
	/// Zone name for a Zone row, object ID for an Object or Decoration row.
	/// </summary>
	public int CreationID;
	public LogicalVector2 Position;
	public float Radius;
	public OwnerType Owner;
	public ObjectDirection Direction;

	public string XML_u_id			{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_type			{ set { Type = (StageCreateType)Enum.Parse(typeof(StageCreateType), value); } }
	public string XML_creation_id	{ set { CreationID = KeyChain.StringKeyToIntKey(value); } }
	public float XML_positionX		{ set { Position.x = value; } }
	public float XML_positionY		{ set { Position.y = value; } }
	public float XML_radius			{ set { Radius = value; } }
	public string XML_owner			{ set { Owner = (OwnerType)Enum.Parse(typeof(OwnerType), value); } }
	public string XML_direction		{ set { Direction = (ObjectDirection)Enum.Parse(typeof(ObjectDirection), value); } }
}
