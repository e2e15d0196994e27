/*
 * Adds a single Duration field, read from the duration column, to the shared object row;
 * everything else comes from Data_Object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Area (row of "Data_Area")
// =============================================================================

public class Data_Area : Data_Object
{
	public float Duration;

	public float XML_duration	{ set { Duration = value; } }
}
