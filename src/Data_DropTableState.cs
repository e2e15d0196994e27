using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Drop Table State (row of "Data_DropTableState")
// =============================================================================

public class Data_DropTableState
{
	public int ID;
	public bool IsIndependent;
	/// <summary>
	/// Filled by DataDB with the Data_DropTable rows of the same ID, in file order.
	/// </summary>
	public List<Data_DropTable> DropData = new List<Data_DropTable>();

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public bool XML_isIndependent		{ set { IsIndependent = value; } }
}
