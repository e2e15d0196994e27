using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Profile - Tips (row of "Profile_Tips")
// =============================================================================

public class Profile_Tips
{
	/// <summary>
	/// The tip group (e.g. TIPGROUP_LOADING); a group holds many rows.
	/// </summary>
	public int ID;
	public int TextID;

	public string XML_u_id			{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_tip_text		{ set { TextID = KeyChain.StringKeyToIntKey(value); } }
}
