using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Drop Table (row of "Data_DropTable")
// =============================================================================

public class Data_DropTable
{
	/// <summary>
	/// ID of the Data_DropTableState the row belongs to.
	/// </summary>
	public int ID;
	public float Ratio;
	/// <summary>
	/// A nested table to roll ("NULL" = -1 = none), else the item to drop.
	/// </summary>
	public int DropTableID = -1;
	public int DropItemID = -1;
	public int DropGrade;

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public float XML_ratio				{ set { Ratio = value; } }
	public string XML_dropTable_id		{ set { DropTableID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_dropItem_id		{ set { DropItemID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_dropGrade			{ set { DropGrade = value; } }
}
