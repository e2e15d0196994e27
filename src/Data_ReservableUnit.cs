using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Reservable Unit (row of "Data_Character")
// =============================================================================

public class Data_ReservableUnit : Data_Unit
{
	/// <summary>
	/// Filled by DataDB from Binder_Level_Perk, keyed by the level the perk opens at.
	/// </summary>
	public Dictionary<int, Data_Perk> Perks = new Dictionary<int, Data_Perk>();
}
