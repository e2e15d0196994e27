/*
 * Extends the shared object row with the cinematics played when a drop appears, is collected and
 * fades, the skill handler run on collection, and a permanence flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Drop Object (row of "Data_DropObject")
// =============================================================================

public class Data_DropObject : Data_Object
{
	public CinematicType CreationCinematicType;
	public CinematicType CollectionCinematicType;
	public CinematicType FadeCinematicType;
	public SkillHandlerType CollectionHandler;
	public bool IsPermenent;

	/// <summary>
	/// Each of the four enum setters uses case-sensitive Enum.Parse, so a misspelt name throws
	/// ArgumentException while the row is read.
	/// </summary>
	public string XML_creationCinematic		{ set { CreationCinematicType = (CinematicType)Enum.Parse(typeof(CinematicType), value); } }
	public string XML_collectionCinematic	{ set { CollectionCinematicType = (CinematicType)Enum.Parse(typeof(CinematicType), value); } }
	public string XML_fadeCinematic			{ set { FadeCinematicType = (CinematicType)Enum.Parse(typeof(CinematicType), value); } }
	public string XML_collectionHandler		{ set { CollectionHandler = (SkillHandlerType)Enum.Parse(typeof(SkillHandlerType), value); } }
	public bool XML_isPermenent				{ set { IsPermenent = value; } }
}
