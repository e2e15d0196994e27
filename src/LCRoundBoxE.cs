/*
 * Adds width, height and radius fields, hidden from the inspector, to LCImageE.
 */
using UnityEngine;

public class LCRoundBoxE : LCImageE {
	[HideInInspector]
	public float width;	
	[HideInInspector]
	public float height;
	[HideInInspector]
	public float radius;
}
