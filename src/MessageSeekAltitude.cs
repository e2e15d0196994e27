/*
 * Asks for altitude to move from begin to end at a per-second rate.
 */
using UnityEngine;

public class MessageSeekAltitude : Message
{
	public float BeginAltitude;
	public float EndAltitude;
	public float DeltaPerSec;
	
	public MessageSeekAltitude( float begin, float end, float deltaPerSec )
	{
		BeginAltitude = begin;
		EndAltitude = end;
		DeltaPerSec = deltaPerSec;
	}
}
